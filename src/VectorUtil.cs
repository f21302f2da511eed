/*
 * Distance tests compare squared lengths against the squared limit, so no square root is taken.
 */
using UnityEngine;
public class VectorUtil
{
    public static bool CloserThan(Vector3 pos1, Vector3 pos2, float distance)
    {
        if ((pos1 - pos2).sqrMagnitude < Mathf.Pow(distance, 2))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static bool FartherThan(Vector3 pos1, Vector3 pos2, float distance)
    {
        if ((pos1 - pos2).sqrMagnitude > Mathf.Pow(distance, 2))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static float PercentOfDistance(Vector3 pos1, Vector3 pos2, float distance)
    {
        // This is a ratio of squares: points 5 apart with distance 10 give 0.25, not 0.5.
        return ((pos1 - pos2).sqrMagnitude / Mathf.Pow(distance, 2));
    }
}
