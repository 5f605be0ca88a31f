/*
 * Returns the Repair on the first countrepair-tagged object whose mesh is hidden, meaning a
 * dropped part, or null if all are showing.
 */
using UnityEngine;

public class TransferRepairs : MonoBehaviour
{
    public Repair TryToRepair()
    {
        GameObject[] objList = GameObject.FindGameObjectsWithTag("countrepair");
        foreach (GameObject obj in objList)
        {
            if (!obj.GetComponent<Repair>().mesh.enabled)
            {
                return obj.GetComponent<Repair>();
            }
        }
        return null;
    }
}
