using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera about where it stands for a moment, then puts it back.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float shakeTime = 0.3f;
    public float shakeRange = 0.2f;

    public void Shake()
    {
        StartCoroutine(ShakeAround(transform.position));
    }

    private IEnumerator ShakeAround(Vector3 origin)
    {
        for (float left = shakeTime; left > 0; left -= Time.deltaTime)
        {
            transform.position = origin + new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0);
            yield return null;
        }
        transform.position = origin;
    }
}
