/*
 * Fades a persistent camera shake in while the player is inside this trigger, and fades it out
 * after they leave.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnTrigger : MonoBehaviour
{
    private CameraShakeInstance _shakeInstance;

    private void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2, 15, 2);
        // The shake starts fully faded out, and DeleteOnInactive false keeps it alive at zero
        // strength so later fades can reuse it.
        _shakeInstance.StartFadeOut(0);
        _shakeInstance.DeleteOnInactive = false;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeIn(1);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeOut(3);
        }
    }
}
