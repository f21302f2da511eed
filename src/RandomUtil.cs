/*
 * Picks random elements or values with UnityEngine.Random. The integer Range overload excludes its
 * upper bound, so indices run from 0 to Length - 1.
 */
using System.Collections.Generic;
using System;
/// <summary>
/// Static class
/// </summary>
/// Providers random number generation methods. 

using UnityEngine;

public class RandomUtil 
{
    public static string Rnd(String[] values)
    {
        // An empty array makes Range(0, 0) return 0, and indexing then throws.
        return values[UnityEngine.Random.Range(0,values.Length)];
    }
    public static float Rnd(float[] values)
    {
        return values[UnityEngine.Random.Range(0,values.Length)];
    }
    
    /// <summary>
    /// Unlike the array overloads, an empty list logs a warning and returns 0.
    /// </summary>
    public static float Rnd(List<float> values)
    {
        if (values.Count > 0)
            return values[UnityEngine.Random.Range(0,values.Count)];
        else
        {
            UtilScript.LogWarning("Attempted to get a random value, but couldn't.");
            return 0;
        }
    }
	
    public static float Rnd(float min, float max)
    {
        // Random.value lies in [0, 1], so results span min to max inclusive; Rnd(2, 6) with 0.25
        // gives 3.
        return UnityEngine.Random.value * (max - min) + min;
    }
    public static int RndIdx(object[] arr)
    {
        return UnityEngine.Random.Range(0,arr.Length);
    }
}
