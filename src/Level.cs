/*
 * Owns a level's background colour. Start applies the palette entry at colorNr, NextColor tweens
 * to the next entry over one second, and SetGameOverColor runs a fast sweep through the palette
 * with a falling sound before settling on a fixed hex colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public Color trailColor;
    public Material trailMaterial;
    public Image background;
    public List<Color> colors;
    public int colorNr;
    public Color backgroundColor;

    public void Start()
    {
        backgroundColor = colors[colorNr];
        // The three-argument Color constructor sets alpha to 1, so the background stays fully
        // opaque whatever alpha the palette holds.
        background.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b);
    }

    public void NextColor()
    {
        colorNr = colorNr.Increment(colors.Count - 1);
        backgroundColor = colors[colorNr];
        LeanTween.cancel(background.gameObject);
        LeanTween.value(background.gameObject, updateBackgroundColorCallback, background.color, backgroundColor, 1);
    }

    void updateBackgroundColorCallback(Color val)
    {
        background.color = new Color(val.r, val.g, val.b);
    }

    public void SetGameOverColor()
    {
        StartCoroutine("GameOverColorama");
    }

    /// <summary>
    /// Takes colors.Count - 1 steps at 0.12 s each, lowering volume by 0.05 and pitch by 0.1 per
    /// step. With five colours, the last step plays at volume 0.8 and pitch 0.6. Each tween is
    /// cancelled before the next starts, so they never overlap.
    /// </summary>
    IEnumerator GameOverColorama()
    {
        for(int i = 1; i < colors.Count; i++)
        {
            var volume = 1f - .05f * i;
            var pitch = 1f - .1f * i;
            AudioController.instance.Play("dead", volume, pitch);

            colorNr = colorNr.Increment(colors.Count - 1);
            backgroundColor = colors[colorNr];
            LeanTween.cancel(background.gameObject);
            LeanTween.value(background.gameObject, updateBackgroundColorCallback, background.color, backgroundColor, .08f);

            yield return new WaitForSeconds(0.12f);
        }

        LeanTween.cancel(background.gameObject);
        LeanTween.value(background.gameObject, updateBackgroundColorCallback, background.color, "f76161".HexToColor(), .08f);
    }
}
