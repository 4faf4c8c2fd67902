// Stand-ins for two UI extensions: RadialLayout (setting MaxAngle lays the active children out on an arc)
// and ScrollRectEnsureVisible (CenterOnItem moves the scroll rect's content so the item is centred).
using System;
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
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
                count += transform.GetChild(i).gameObject.activeSelf ? 1 : 0;
            for (int i = 0, slot = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (!child.gameObject.activeSelf)
                    continue;
                float angle = (StartAngle + (count > 1 ? slot++ * maxAngle / (count - 1) : 0)) * Mathf.Deg2Rad;
                child.localPosition = new Vector3(MathF.Cos(angle) * fDistance, MathF.Sin(angle) * fDistance, 0);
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
