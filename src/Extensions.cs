using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Adds every T found on the children of gameObject, inactive ones included, that the list does not hold
/// yet. With deep set, the children's own children are searched too.
/// </summary>
public static class ExtensionsGeneric<T>
{
    public static void AddChilds(List<T> list, GameObject gameObject, bool deep)
    {
        for(int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            T item = child.GetComponent<T>();
            if(item != null && !list.Contains(item))
            {
                list.Add(item);
            }
            if(deep)
            {
                AddChilds(list, child, true);
            }
        }
    }
}

public static class Extensions
{
    /// <summary>
    /// The next index, wrapping past max back to 0: 2.Increment(2) is 0.
    /// </summary>
    public static int Increment(this int value, int max)
    {
        return value + 1 > max ? 0 : value + 1;
    }

    /// <summary>
    /// An opaque colour from six hex digits, e.g. "f76161".
    /// </summary>
    public static Color HexToColor(this string hex)
    {
        int rgb = int.Parse(hex, NumberStyles.HexNumber);
        return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
    }

    /// <summary>
    /// The x at which the object's sprite touches the left edge of the main camera's view.
    /// </summary>
    public static float AnchorToLeft(this GameObject gameObject)
    {
        return Camera.main.ViewportToWorldPoint(Vector3.zero).x + gameObject.GetComponent<Renderer>().bounds.extents.x;
    }

    public static float AnchorToRight(this GameObject gameObject)
    {
        return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - gameObject.GetComponent<Renderer>().bounds.extents.x;
    }

    /// <summary>
    /// Puts the objects in turn on the centres of a columns x rows grid over the rect, each moved by up to
    /// jitter at random; with local set, the rect is in the parent's space.
    /// </summary>
    public static void DistributeGrid(this Rect rect, List<GameObject> list, int columns, int rows, float jitter, bool local)
    {
        for(int i = 0; i < list.Count; i++)
        {
            Vector3 p = new Vector3(rect.x + (i % columns + 0.5f) * rect.width / columns + Random.Range(-jitter, jitter),
                rect.y + (i / columns % rows + 0.5f) * rect.height / rows + Random.Range(-jitter, jitter), 0);
            if(local)
            {
                list[i].transform.localPosition = p;
            }
            else
            {
                list[i].transform.position = p;
            }
        }
    }
}
