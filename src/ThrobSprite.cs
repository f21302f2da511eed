using UnityEngine;

/// <summary>
/// Marks the icon of a weapon button that throbs.
/// </summary>
public class ThrobSprite : MonoBehaviour
{
}
