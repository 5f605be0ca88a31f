using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns traffic onto checkpoints with ids 1 to 9 and gives free checkpoints to vehicles that ask
/// to move. Ids differ by 3 for UP/DOWN and by 1 for LEFT/RIGHT, as the direction lists below use
/// them.
/// </summary>
public class AllVehicleManager : MonoBehaviour
{
    /// <summary>
    /// Off-grid x targets: vehicles sent to 100 leave forward and vehicles sent to -100 leave
    /// backward.
    /// </summary>
    private const float frontExitValue = 100f;
    private const float backExitValue = -100f;
    public List<GameObject> listOfCheckpoints; //All checkpoints
    public List<GameObject> listOfValidPoints; //curr_valid checkpoints (probably for detecting vehicle movements)
    private Queue<GameObject> removablePoints; //free/avaliable points
    public List<GameObject> listOfNPC; //all NPC that are exist?
    public GameObject npcPrefab; //prefab for NPC

    public Transform spawnPoint1;
    public Transform spawnPoint2;
    public Transform spawnPoint3;
    private float spawnTimer; //slight delays before spawn 'em

    private int tempValueToFind;
    private void MakeVehicleTurnLeft(NPCVehicle veh, int position) //Make NPC turn left
    {
        veh.SetVehType(VehicleType.TurnLeftVehicle);
    }

    private void MakeVehicleTurnRight(NPCVehicle veh, int position) //Make NPC turn right
    {
        veh.SetVehType(VehicleType.TurnRightVehicle);
    }

    public void MakeVehicleSpeedOut(NPCVehicle veh) //Little bit confuse here, this will make the NPC wander off-track
    {
        veh.SetVehTypeAndLocation(VehicleType.SpeedingVehicle,
            new Vector3(frontExitValue, veh.gameObject.transform.position.y, veh.gameObject.transform.position.z));
    }

    public void MakeVehicleSlowOut(NPCVehicle veh) //Same thing here
    {
        veh.SetVehTypeAndLocation(VehicleType.SpeedingVehicle,
            new Vector3(backExitValue, veh.gameObject.transform.position.y, veh.gameObject.transform.position.z));
    }

    private void MakeVehicleDie(NPCVehicle veh) //Mark as dead NPC, thus delete from map
    {
        veh.SetVehType(VehicleType.DeadVehicle);
    }

    /// <summary>
    /// Picks a random neighbouring id, claims it if it is still free this frame, and sends the
    /// vehicle to that checkpoint's position; a taken checkpoint leaves the vehicle as it is. The
    /// vehicle type depends on the size of the step.
    /// </summary>
    public void IWantToTurnGiveDirection(int whichIDAreYou,
        NPCVehicle myself) //Called by NPCVehicle.cs, PickADecision() method
    {
        Debug.Log("I wanna turn");
        var directions = new List<int>();
        if (whichIDAreYou == 5)
        {
            directions.Add(whichIDAreYou + 3); // UP
            directions.Add(whichIDAreYou + 1); // RIGHT
            directions.Add(whichIDAreYou - 1); // LEFT
            directions.Add(whichIDAreYou - 3); // DOWN
        }
        else if (whichIDAreYou == 8)
        {
            directions.Add(whichIDAreYou + 3); // UP
            directions.Add(whichIDAreYou + 1); // RIGHT
            directions.Add(whichIDAreYou - 1); // LEFT
            directions.Add(whichIDAreYou - 3); // DOWN
        }
        else if (whichIDAreYou > 5)
        {
            // UP, RIGHT and DOWN
            directions.Add(whichIDAreYou + 3); // UP
            directions.Add(whichIDAreYou + 1); // RIGHT
            if (whichIDAreYou != 1) directions.Add(whichIDAreYou - 3); // DOWN
            if (whichIDAreYou == 2) directions.Add(whichIDAreYou - 1); // LEFT
        }
        else if (whichIDAreYou < 5)
        {
            // UP, LEFT, DOWN
            directions.Add(whichIDAreYou + 3); // UP
            directions.Add(whichIDAreYou - 1); // LEFT
            if (whichIDAreYou != 3) directions.Add(whichIDAreYou - 3); // DOWN
        }

        // Every int falls into one branch, and each branch adds at least two ids, so the list is
        // never empty. The int overload of Random.Range excludes its upper bound, so every index
        // is valid.
        var tempIndexToGo = directions[Random.Range(0, directions.Count)]; //pick random from list
        GameObject pointToGo = null;

        foreach (var thing in listOfValidPoints)
        {
            if (thing.GetComponent<CheckpointChecker>().idNumber == tempIndexToGo)
            {
                pointToGo = thing;
                break;
            }
        }

        // Removing the claimed point stops a second vehicle in the same frame from picking it.
        // LateUpdate rebuilds the list anyway.
        if (pointToGo) //mark gameobject is not avaliable 
            listOfValidPoints.Remove(pointToGo);

        //Detect where the index to go and tell from there
        var spawnX = backExitValue;
        var spawnZ = backExitValue;
        foreach (var thing in listOfCheckpoints)
            if (thing.GetComponent<CheckpointChecker>().idNumber == tempIndexToGo)
            {
                if (thing != pointToGo) return;
                spawnX = thing.transform.position.x;
                spawnZ = thing.transform.position.z;
                break;
            }

        // A step of +3 means forward, -3 backward, +1 TurnLeft and -1 TurnRight. Any other
        // difference leaves the vehicle unchanged.
        if (tempIndexToGo - whichIDAreYou == 3)
            //plus z
            myself.SetVehTypeAndLocation(VehicleType.GoingForwardVehicle,
                new Vector3(spawnX, myself.gameObject.transform.position.y, spawnZ));
        else if (tempIndexToGo - whichIDAreYou == -3)
            //minus z
            myself.SetVehTypeAndLocation(VehicleType.GoingBackwardVehicle,
                new Vector3(spawnX, myself.gameObject.transform.position.y, spawnZ));
        else if (tempIndexToGo - whichIDAreYou == 1)
            //plus x
            myself.SetVehTypeAndLocation(VehicleType.TurnLeftVehicle,
                new Vector3(spawnX, myself.gameObject.transform.position.y, spawnZ));
        else if (tempIndexToGo - whichIDAreYou == -1)
            //minus x
            myself.SetVehTypeAndLocation(VehicleType.TurnRightVehicle,
                new Vector3(spawnX, myself.gameObject.transform.position.y, spawnZ));
    }

    //what spawn NPC looks like
    private void SetWhatToDo(int idCheck1, int idCheck2, int idCheck3, Transform spawnPoint, bool gotSpeedingChance)
    {
        var newNPC = Instantiate(npcPrefab, spawnPoint.transform.position,
            Quaternion.Euler(new Vector3(0, 0,
                0))); //make new NPC go to spawn pos from determined direction, but randomly pick opposite direction (ex, left+right, forward+backward)
        // Listed here so LateUpdate can drop the entry once the object is destroyed.
        listOfNPC.Add(newNPC);
        var gotSpeedingChance2 = gotSpeedingChance; //flag for speeding vehicle
        if (gotSpeedingChance)
        {
            if (Random.Range(0, 2) == 1)
            {
                //speeding vehicle
                newNPC.GetComponent<NPCVehicle>().SetVehSpeed(10); //set speed to 10 or go to base speed
                newNPC.GetComponent<NPCVehicle>().SetVehTypeAndLocation(VehicleType.SpeedingVehicle,
                    new Vector3(frontExitValue, newNPC.transform.position.y, newNPC.transform.position.z));
            }
            else
            {
                gotSpeedingChance2 = !gotSpeedingChance; //flag false
            }
        }

        // True only when gotSpeedingChance was true and the speeding branch above was not taken.
        // With false, the NPC is only instantiated and listed.
        if (gotSpeedingChance2 != gotSpeedingChance)
        {
            var randomChance = Random.Range(1, 4); //random 
            var spawnX = backExitValue;
            if (randomChance == 1)
            {
                newNPC.GetComponent<NPCVehicle>().whichIDAmIAt = idCheck1;
                foreach (var thing in listOfCheckpoints)
                    if (thing.GetComponent<CheckpointChecker>().idNumber == idCheck1)
                        spawnX = thing.transform.position.x;
            }
            else if (randomChance == 2)
            {
                newNPC.GetComponent<NPCVehicle>().whichIDAmIAt = idCheck2;
                foreach (var thing in listOfCheckpoints)
                    if (thing.GetComponent<CheckpointChecker>().idNumber == idCheck2)
                        spawnX = thing.transform.position.x;
            }
            else if (randomChance == 3)
            {
                newNPC.GetComponent<NPCVehicle>().whichIDAmIAt = idCheck3;
                foreach (var thing in listOfCheckpoints)
                    if (thing.GetComponent<CheckpointChecker>().idNumber == idCheck3)
                        spawnX = thing.transform.position.x;
            }

            newNPC.GetComponent<NPCVehicle>().SetVehSpeed(10);
            // The float overload of Random.Range includes both ends, so the wait is between 4 and
            // 10 seconds.
            newNPC.GetComponent<NPCVehicle>().SetStationaryWaitValue(Random.Range(4f, 10f));

            newNPC.GetComponent<NPCVehicle>().newEventMovement = true;
            newNPC.GetComponent<NPCVehicle>().SetVehTypeAndLocation(VehicleType.SlowMovingVehicle,
                new Vector3(spawnX, newNPC.transform.position.y, newNPC.transform.position.z));
        }
    }

    /// <summary>
    /// When the timer runs out, spawns into the first lane with three free checkpoints, then one
    /// with two, then one with only its first free. If checkpoints 1, 2 and 3 are all taken,
    /// nothing spawns.
    /// </summary>
    private void Update()
    {
        //if random timer is over, spawn
        spawnTimer -= Time.deltaTime;
        if (spawnTimer <= 0)
        {
            // The timer is reset even when nothing spawns, so a blocked grid waits another 4 to 6
            // seconds.
            spawnTimer = Random.Range(4f, 6f);
            var possibleSpawns = new List<int>();
            foreach (var thing in listOfValidPoints)
                possibleSpawns.Add(thing.GetComponent<CheckpointChecker>().idNumber);

            //generate set max limit of NPC is 9. I simply detect from possible spawn points avaliable for new NPC

            if (possibleSpawns.Contains(1) && possibleSpawns.Contains(4) && possibleSpawns.Contains(7))
            {
                SetWhatToDo(1, 4, 7, spawnPoint1, true);
            }
            else if (possibleSpawns.Contains(2) && possibleSpawns.Contains(5) && possibleSpawns.Contains(8))
            {
                SetWhatToDo(2, 5, 8, spawnPoint2, true);
            }
            else if (possibleSpawns.Contains(3) && possibleSpawns.Contains(6) && possibleSpawns.Contains(9))
            {
                SetWhatToDo(3, 6, 9, spawnPoint3, true);
            }
            else if (possibleSpawns.Contains(1) && possibleSpawns.Contains(4))
            {
                SetWhatToDo(1, 4, 0, spawnPoint1, false);
            }
            else if (possibleSpawns.Contains(2) && possibleSpawns.Contains(5))
            {
                SetWhatToDo(2, 5, 0, spawnPoint2, false);
            }
            else if (possibleSpawns.Contains(3) && possibleSpawns.Contains(6))
            {
                SetWhatToDo(3, 6, 0, spawnPoint3, false);
            }
            else
            {
                if (possibleSpawns.Contains(1))
                    SetWhatToDo(1, 0, 0, spawnPoint1, false);
                else if (possibleSpawns.Contains(2))
                    SetWhatToDo(2, 0, 0, spawnPoint2, false);
                else if (possibleSpawns.Contains(3))
                    SetWhatToDo(3, 0, 0, spawnPoint3, false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the free-point list after every Update, from the trigger flags, so the next frame's
    /// requests and spawns see current occupancy.
    /// </summary>
    private void LateUpdate()
    {
        removablePoints = new Queue<GameObject>();
        listOfValidPoints.Clear(); // Clear out valid point checker so that NPC wont spam and go in the same direction/stack up to 1 pos

        var listOfIndexToDelete = new Queue<int>();
        // Unity's bool conversion is false for destroyed objects, so this finds NPCs that have
        // been removed from the scene.
        for (var i = listOfNPC.Count - 1; i >= 0; i--)
            if (!listOfNPC[i])
                listOfIndexToDelete.Enqueue(i);

        while (listOfIndexToDelete.Count > 0) listOfNPC.RemoveAt(listOfIndexToDelete.Dequeue());

        //Go through all checkpoints, then assign a valid point if it is free (no player & npc stepped on the point)
        foreach (var thing in listOfCheckpoints)
            if (!thing.GetComponent<CheckpointChecker>().npcIsHere &&
                !thing.GetComponent<CheckpointChecker>().playerIsHere)
                listOfValidPoints.Add(thing);


        //I want to remove the overlapping checkpoint as it blows my mind why NPC still went to overlapped point
        foreach (var thing in listOfValidPoints)
            if (thing.GetComponent<CheckpointChecker>().npcIsHere || thing.GetComponent<CheckpointChecker>().playerIsHere)
                removablePoints.Enqueue(thing);

        while (removablePoints.Count > 0) listOfValidPoints.Remove(removablePoints.Dequeue());
    }
}
