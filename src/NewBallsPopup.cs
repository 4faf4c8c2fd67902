/*
 * Shows a popup image loaded from Resources and hides the logo ball while the popup is open. Close
 * brings the logo ball back, while the shop button opens Shop, hides Main and keeps the logo ball
 * hidden. Either button destroys the popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBallsPopup : MonoBehaviour
{
    public Image popupImage;

    Sprite popupSprite;

    void OnEnable()
    {
        popupSprite = Resources.Load<Sprite>("dj_update_popup"); // Load asset from Resources folder
        popupImage.sprite = popupSprite;

        if(BallSpawner.instance.logoBall != null)
        {
            BallSpawner.instance.logoBall.SetActive(false);
        }
    }

    public void ButtonClose()
    {
        if(BallSpawner.instance.logoBall != null)
        {
            BallSpawner.instance.ShowLogoBall();
        }

        Destroy(this.gameObject);
    }

    public void ButtonShop()
    {
        AudioController.instance.Play("diamond", 1, 1);
        GUIs.instance.SetActiveGUI("Shop", true, GUIs.Transition.Cut, 1);

        if(BallSpawner.instance.logoBall != null)
        {
            BallSpawner.instance.logoBall.SetActive(false);
        }

        GUIs.instance.SetActiveGUI("Main", false, GUIs.Transition.Cut, 1);
        Destroy(this.gameObject);
    }
}
