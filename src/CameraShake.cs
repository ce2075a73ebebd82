/*
 * Jitters a transform's local position around a rest point while shakeDuration is positive. Each
 * frame it counts the duration down by scaled frame time, then snaps back.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 originalPos;
    public Transform camTransform;

    public float shakeDuration = 0;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest point is captured on every enable; while not shaking, Update pins the transform
        // to it each frame.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // For example, 0.15 with decreaseFactor 2 lasts about 0.075 s.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
