/*
 * Keeps a continuous camera shake whose strength grows as the player gets closer to this object.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeByDistance : MonoBehaviour
{
    public GameObject Player;
    public float Distance = 10;
    
    private CameraShakeInstance _shakeInstance;

    private void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2, 14, 0);
    }

    private void Update()
    {
        var distance = Vector3.Distance(Player.transform.position, transform.position);
        // Full strength at zero distance and none at Distance or beyond; for example, 5 out of 10
        // gives 0.5.
        _shakeInstance.ScaleMagnitude = 1 - Mathf.Clamp01(distance / Distance);
    }
}
