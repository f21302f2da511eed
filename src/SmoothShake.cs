using UnityEngine;

/// <summary>
/// Shakes its object when the truck is hit, easing the shake out; bumpAnim is the truck model's bump.
/// </summary>
public class SmoothShake : MonoBehaviour
{
    public Animation bumpAnim;
    public float decay = 20f;

    private float shake;
    private Vector3 restPosition;

    void Awake()
    {
        restPosition = transform.localPosition;
    }

    public void OverrideShake(float amount)
    {
        shake = amount;
    }

    void Update()
    {
        if (shake <= 0f)
        {
            return;
        }
        shake = Mathf.Max(0f, shake - decay * Time.deltaTime);
        float offset = shake * 0.01f;
        transform.localPosition = restPosition + new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), 0f);
    }
}
