// Stand-ins for two UI extensions: RadialLayout (setting MaxAngle lays the active children out on an arc)
// and ScrollRectEnsureVisible (CenterOnItem moves the scroll rect's content so the item is centred).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RadialLayout : MonoBehaviour
{
    public float fDistance = 150, StartAngle;
    float maxAngle;

    public float MaxAngle
    {
        get => maxAngle;
        set
        {
            maxAngle = value;
            List<Transform> shown = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(c => c.gameObject.activeSelf).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                float angle = (StartAngle + (shown.Count > 1 ? i * maxAngle / (shown.Count - 1) : 0)) * Mathf.Deg2Rad;
                shown[i].localPosition = new Vector3(MathF.Cos(angle) * fDistance, MathF.Sin(angle) * fDistance, 0);
            }
        }
    }
}

public class ScrollRectEnsureVisible : MonoBehaviour
{
    public void CenterOnItem(RectTransform target)
    {
        RectTransform content = GetComponent<ScrollRect>().content;
        content.position = content.position + (transform.position - target.position);
    }
}
