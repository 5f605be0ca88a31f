/*
 * Spawns NPC traffic on a timer in LateUpdate. When the timer runs out, it finds the first
 * checkpoint that reports the player present. CheckSpawn turns that checkpoint's id into one of
 * three lanes, and the vehicle prefab is created at s1, s2 or s3 with an even chance of being the
 * speeding or the slow type. At most one vehicle spawns per expiry, and the timer resets to 8 to
 * 15 seconds whether or not anything spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> listOfCheckpoints;

    [SerializeField]
    private GameObject vehPrefab;
    [SerializeField]
    private Transform s1;
    [SerializeField]
    private Transform s2;
    [SerializeField]
    private Transform s3;
    private float timer;
    
    private void Start()
    {

    }



    private void Update()
    {
    }

    void LateUpdate()
    {
        // timer starts at 0, so the first LateUpdate after load already runs a spawn check.
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            Debug.Log("findinf");
            foreach (GameObject checkpoint in listOfCheckpoints)
            {
                Debug.Log("Finding checkpoints");
                if (checkpoint.GetComponent<CheckpointChecker>().playerIsHere)
                {
                    Debug.Log("Found");
                    GameObject nowObj;
                    // A single roll sets the type. Anything above 0.5 makes a speeding vehicle, so
                    // exactly 0.5 gives a slow one.
                    float random = Random.Range(0f, 1f);
                    switch (CheckSpawn(checkpoint.GetComponent<CheckpointChecker>().idNumber))
                    {
                        case 1:  //T               
                            nowObj = Instantiate(vehPrefab, s1.transform.position, Quaternion.identity);
                            if (random > 0.5f)
                                nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SpeedingVehicle);
                            else
                                nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SlowMovingVehicle);
                           
                            break;
                        case 2:  //M               
                            nowObj = Instantiate(vehPrefab, s2.transform.position, Quaternion.identity);
                            if (random > 0.5f)
                                nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SpeedingVehicle);
                            else
                                 nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SlowMovingVehicle);
                            break;
                        case 3:  //B                
                            nowObj = Instantiate(vehPrefab, s3.transform.position, Quaternion.identity);
                            if (random > 0.5f)
                                nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SpeedingVehicle);
                            else
                                 nowObj.GetComponent<NPCVehicle>().SetVehType(VehicleType.SlowMovingVehicle);
                            break;
                        // CheckSpawn returns 0 for an id of -1 or one outside 1 to 9, which lands
                        // here, and nothing spawns.
                        default:
                            Debug.Log("CANNOT SPAWN VEHICLE " + gameObject.name);
                            break;
                    }
                    // Stops at the first checkpoint holding the player, even if later ones also
                    // report it.
                    break;


                }
            }
            timer = Random.Range(8f, 15f);
        }

    }

    /// <summary>
    /// Maps a checkpoint id to lane 1, 2 or 3, or to 0 on error. Ids with the same remainder mod 3
    /// share a pair of lanes. The lane matching the id's place in its group of three is never
    /// chosen: id 5 is second in its group, so it yields lane 3 or 1 but never 2.
    /// </summary>
    int CheckSpawn(int idNumber = -1)
    {
        if (idNumber == -1)
        {
            Debug.Log("SpawnVehicle script lane error on: " + gameObject.name);
            return 0;
        }

        switch (idNumber)
        {   //There are 3 lanes when checking 
            case 1: // T
            case 4: // M
            case 7: // B
                // Rolls at or below 0.51 take the first listed lane, so that lane gets slightly
                // more than half the spawns.
                if (Random.Range(0f, 1f) <= 0.51f)
                    return 3; //Below Middle lane
                else
                    return 2; // middle
            case 2: // T
            case 5: // M
            case 8: // B
                if (Random.Range(0f, 1f) <= 0.51f)
                    return 3; //Below Middle lane
                else
                    return 1; // Top
            case 3: // T
            case 6: // M
            case 9: // B
                if (Random.Range(0f, 1f) <= 0.51f)
                    return 1; //Top Middle lane            
                else
                    return 2;// Below


            default:
                Debug.Log("Error in spawning" + gameObject.name);
                Debug.Log("Vehicle spawn with errors" + gameObject.name);
                return 0;
        }





    }

}
