using UnityEngine;

/// <summary>
/// While shakeDuration is above 0 the transform jiggles around the place it had when enabled,
/// then it rests there again.
/// </summary>
public class Shake : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount = 10f;

    Vector3 originalPos;

    void OnEnable()
    {
        originalPos = transform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            shakeDuration -= Time.deltaTime;
            if (shakeDuration > 0)
                transform.localPosition = originalPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            else
                transform.localPosition = originalPos;
        }
    }
}
