using UnityEngine;

/// <summary>
/// An explosion effect in the round.
/// </summary>
public class Explosion : MonoBehaviour
{
}
