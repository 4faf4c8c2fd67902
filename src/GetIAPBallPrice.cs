/*
 * Shows the removeAdsPrice string in the attached Text, polling once a second while enabled until
 * the string is non-empty, then stopping.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GetIAPBallPrice : MonoBehaviour
{
    Text txt;
    bool priceSet = false;

    void Awake()
    {
        txt = GetComponent<Text>();
    }

	void OnEnable()
    {
        InvokeRepeating("SetPriceText", 0, 1);
	}

    /// <summary>
    /// Disabling stops polling; enabling again restarts it, even if a price was already shown.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("SetPriceText");
    }

    void SetPriceText()
    {
        if(UnibillIntegration.removeAdsPrice.Length > 0)
        {
            txt.text = UnibillIntegration.removeAdsPrice;
            CancelInvoke("SetPriceText");
        }
    }
}
