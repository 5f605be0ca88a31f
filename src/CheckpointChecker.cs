/*
 * Marks whether the player or an NPC is inside this checkpoint's trigger, which is identified by
 * idNumber. AllVehicleManager reads these flags each frame to decide which checkpoints are free.
 */
using UnityEngine;

public class CheckpointChecker : MonoBehaviour
{
    public bool playerIsHere;
    public bool npcIsHere;
    public int idNumber;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player") playerIsHere = true;
        if (other.gameObject.tag == "npc") npcIsHere = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player") playerIsHere = true;
        if (other.gameObject.tag == "npc") npcIsHere = true;
    }

    /// <summary>
    /// One exit clears the flag even if another object with the same tag is still inside, until
    /// that object's next stay event sets it again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player") playerIsHere = false;
        if (other.gameObject.tag == "npc") npcIsHere = false;
    }
}
