/*
 * Bobs the object up and down around its starting position by sin(time), so the offset stays
 * between -1 and 1 units.
 */
using UnityEngine;

public class BobbingMarker : MonoBehaviour
{
    private Vector3 _startPosition;

    private void Start()
    {
        _startPosition = transform.position;
    }

    private void LateUpdate()
    {
        transform.position = _startPosition + new Vector3(0, Mathf.Sin(Time.time), 0);
    }
}
