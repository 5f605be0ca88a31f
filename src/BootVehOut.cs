/*
 * When an NPC or the player enters this trigger, the parent NPC is sent toward x = -100 as a
 * speeding vehicle and flagged dead.
 */
using UnityEngine;

public class BootVehOut : MonoBehaviour
{
    public NPCVehicle parent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "npc" || other.gameObject.tag == "Player")
        {
            parent.SetVehTypeAndLocation(VehicleType.SpeedingVehicle,
                new Vector3(-100, parent.gameObject.transform.position.y, parent.gameObject.transform.position.z));
            parent.isDead = true;
        }
    }
}
