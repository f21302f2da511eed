/*
 * At start, registers its game object with QualitySet, whose low setting disables its renderer.
 */
using UnityEngine;

public class RemoveForLowQty : MonoBehaviour
{

    void Start()
    {
        QualitySet.instance.AddToDisableOnLow(gameObject);
    }
}
