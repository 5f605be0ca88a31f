/*
 * Each Left Shift press fires a single camera shake with the set magnitude, roughness and fade-out
 * time, and no fade-in.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnKeyPress : MonoBehaviour
{
    public float Magnitude = 2f;
    public float Roughness = 10;
    public float FadeOutTime = 5;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0, FadeOutTime);
        }
    }
}
