using UnityEngine;

/// <summary>
/// Marks the root of a theme's world prefab, so ThemeController can find the current world and replace it.
/// </summary>
public class World : MonoBehaviour
{
}
