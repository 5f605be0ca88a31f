/*
 * Destroys whatever leaves this trigger along with up to three levels of its parents, so a child
 * collider removes its whole object; Unity defers Destroy to frame end, so the parent chain stays
 * readable.
 */
using UnityEngine;

public class Killbox : MonoBehaviour
{
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.parent)
        {
            if (other.transform.parent.parent)
            {
                if (other.transform.parent.parent.parent)
                {
                    Destroy(other.gameObject.transform.parent.parent.parent.gameObject);
                }
                Destroy(other.gameObject.transform.parent.parent.gameObject);
            }
            Destroy(other.gameObject.transform.parent.gameObject);
        }
        Destroy(other.gameObject.transform.gameObject);
    }
}
