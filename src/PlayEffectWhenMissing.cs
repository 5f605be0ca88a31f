/*
 * Shows the first child effect object while this object's MeshRenderer is disabled, and hides it
 * while the renderer is on.
 */
using UnityEngine;

public class PlayEffectWhenMissing : MonoBehaviour
{
    public GameObject theEffectToPlay; //Effect prefab, WhitePaticles
    public MeshRenderer theObjectToCheck; //Prefab itself
    

    private void Awake()
    {
        theObjectToCheck = GetComponent<MeshRenderer>();
        // Needs at least one child; the first child is treated as the effect.
        theEffectToPlay = transform.GetChild(0).gameObject;
    }

    void Start()
    {
        theObjectToCheck = GetComponent<MeshRenderer>();
        theEffectToPlay = transform.GetChild(0).gameObject;
        theEffectToPlay.SetActive(false);
    }

    /// <summary>
    /// This runs in LateUpdate, so a renderer switched off during this frame's Update shows the
    /// effect in the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (!theObjectToCheck.enabled)
        {
            theEffectToPlay.SetActive(true);
        }
        else
        {
            theEffectToPlay.SetActive(false);
        }
    }
}
