using UnityEngine;

/// <summary>
/// Totals of the round being played.
/// </summary>
public class RoundStatsTracker : MonoBehaviour
{
    public static RoundStatsTracker instance;

    [HideInInspector]
    public int earnedRubies;

    void Awake()
    {
        instance = this;
    }

    public void IncrementEarnedRubies(int count)
    {
        earnedRubies += count;
    }
}
