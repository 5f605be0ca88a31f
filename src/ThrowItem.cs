using System.Collections;
using UnityEngine;

public class ThrowItem : MonoBehaviour
{
    [SerializeField]
    private float forceAmount; //Amount of force added to the object

    private Rigidbody rb;

    //Setup Rigidbody if not yet assigned through inspector
    private void Start()
    {
        // The Unity object converts to false when unassigned.
        if (this.rb == false)
        {
            rb = GetComponent<Rigidbody>();
        }
        StartCoroutine(Delay());
    }

    /// <summary>
    /// After 3 seconds the object gets one impulse along -x.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);
        rb.AddForce(-Vector3.right * forceAmount, ForceMode.Impulse);
    }
}
