using UnityEngine;

/// <summary>
/// A mission to destroy enemies of one kind; on a boss level Target is the boss id.
/// </summary>
public class DestroyedEnemyMission : MonoBehaviour
{
    public int Target;
}
