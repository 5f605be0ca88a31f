/*
 * Tests traffic in Scene2 through the AllVehicleManager on VehManager and the VehicleManager on
 * LaneTraffic. It covers lane choice by free checkpoints, speeding versus slow behaviour, turns to
 * neighbouring checkpoints, pruning destroyed vehicles, and vehicles handing parts to the player
 * or being sent off. Start loads the scene with a seed (1 by default), runs a frame and caches the
 * manager in a static field that the helpers and every test use. Private members are reached by
 * their string names through Game.Field, Game.Set and Game.Call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class TrafficTests
{
    static AllVehicleManager manager;

    static void Start(int seed = 1)
    {
        Game.Load("Scene2", seed);
        Game.Run(1);
        manager = Game.Find<AllVehicleManager>("VehManager");
    }

    static GameObject Vehicle(Vector3 position) => Object.Instantiate(manager.npcPrefab, position, Quaternion.identity);

    static GameObject Checkpoint(int id) => Game.Find("Checkpoint " + id);

    static VehicleType Type(NPCVehicle vehicle) => Game.Field<VehicleType>(vehicle, "vehicleType");

    [Fact]
    public void VehiclesSpawnIntoTheFirstFreeLaneAndDrive()
    {
        Start();
        // After six seconds exactly one Traffic clone must exist, in lane 1 and past x -25, with
        // exactly one active model in its listOfVeh.
        Game.Seconds(6);
        var vehicle = Game.Named("Traffic(Clone)").Single();
        Assert.Equal(ListOfPoints.Lane1z, vehicle.transform.position.z);
        Assert.True(vehicle.transform.position.x > -25);
        Assert.Single(Game.Field<List<GameObject>>(vehicle.GetComponent<RandomVehTurnon>(), "listOfVeh"), b => b.activeSelf);
        Assert.Single(manager.listOfNPC);
    }

    [Fact]
    public void SpawnTakesTheFirstLaneWithMostFreeCheckpoints()
    {
        Start();
        // Each row gives the free checkpoint ids and the lane the next spawn must use, counting id
        // into lane (id - 1) % 3 + 1 as the CheckSpawn test does. For example, free ids 2 to 9
        // leave lane 1 two (4, 7) and lanes 2 and 3 three each, so the first tied lane, 2, is
        // expected.
        var spawns = new (int[], float)[]
        {
            (new[] { 2, 3, 4, 5, 6, 7, 8, 9 }, ListOfPoints.Lane2z),
            (new[] { 1, 2, 3, 4, 5, 6, 9 }, ListOfPoints.Lane3z),
            (new[] { 1, 2, 3, 4, 6 }, ListOfPoints.Lane1z),
            (new[] { 2, 3, 6 }, ListOfPoints.Lane3z),
            (new[] { 2 }, ListOfPoints.Lane2z)
        };
        foreach (var (free, lane) in spawns)
        {
            manager.listOfValidPoints = free.Select(Checkpoint).ToList();
            // The private spawnTimer is zeroed before Update is called directly, so the newest
            // entry of listOfNPC is the vehicle this row placed.
            Game.Set(manager, "spawnTimer", 0f);
            Game.Call(manager, "Update");
            Assert.Equal(lane, manager.listOfNPC.Last().transform.position.z);
        }
    }

    [Fact]
    public void SpawnedVehiclesSpeedOutOrSlowToTheirOwnCheckpoint()
    {
        Start();
        var vehicles = new List<NPCVehicle>();
        for (var i = 0; i < 40; i++)
        {
            // SetWhatToDo is called forty times with checkpoints 1, 4 and 7. Speeding vehicles
            // must head for x 100, and the rest for the x of their own whichIDAmIAt checkpoint,
            // with all three ids appearing among them.
            Game.Call(manager, "SetWhatToDo", 1, 4, 7, manager.spawnPoint1, true);
            vehicles.Add(manager.listOfNPC.Last().GetComponent<NPCVehicle>());
        }
        var speeding = vehicles.Where(v => Type(v) == VehicleType.SpeedingVehicle).ToList();
        Assert.NotEmpty(speeding);
        Assert.All(speeding, v => Assert.Equal(100, v.GetComponent<NavMeshAgent>().destination.x));
        var slow = vehicles.Except(speeding).ToList();
        Assert.All(slow, v => Assert.Equal(Checkpoint(v.whichIDAmIAt).transform.position.x, v.GetComponent<NavMeshAgent>().destination.x));
        Assert.Equal(new[] { 1, 4, 7 }, slow.Select(v => v.whichIDAmIAt).Distinct().OrderBy(id => id));
    }

    [Fact]
    public void TurningVehiclesGetTheTypeOfTheirStep()
    {
        Start();
        // Keys are the target id minus the starting id 5, so targets 8, 2, 6 and 4 expect the
        // forward, backward, left-turn and right-turn types.
        var types = new Dictionary<int, VehicleType>
        {
            [3] = VehicleType.GoingForwardVehicle, [-3] = VehicleType.GoingBackwardVehicle,
            [1] = VehicleType.TurnLeftVehicle, [-1] = VehicleType.TurnRightVehicle
        };
        var seen = new HashSet<int>();
        for (var i = 0; i < 30; i++)
        {
            // The valid list is refilled every pass because each turn must remove its target.
            // Thirty passes must reach exactly the neighbours 2, 4, 6 and 8; any other target has
            // no key in types and fails the lookup.
            manager.listOfValidPoints = Enumerable.Range(1, 9).Select(Checkpoint).ToList();
            var vehicle = Vehicle(Checkpoint(5).transform.position).GetComponent<NPCVehicle>();
            manager.IWantToTurnGiveDirection(5, vehicle);
            var target = Enumerable.Range(1, 9).Single(id =>
                Checkpoint(id).transform.position.x == vehicle.GetComponent<NavMeshAgent>().destination.x &&
                Checkpoint(id).transform.position.z == vehicle.GetComponent<NavMeshAgent>().destination.z);
            Assert.Equal(types[target - 5], Type(vehicle));
            Assert.DoesNotContain(Checkpoint(target), manager.listOfValidPoints);
            seen.Add(target);
        }
        Assert.Equal(new[] { 2, 4, 6, 8 }, seen.OrderBy(id => id));

        // With no valid points left, the turn request must leave the agent's destination
        // unchanged.
        manager.listOfValidPoints.Clear();
        var blocked = Vehicle(Checkpoint(5).transform.position).GetComponent<NPCVehicle>();
        var destination = blocked.GetComponent<NavMeshAgent>().destination;
        manager.IWantToTurnGiveDirection(5, blocked);
        Assert.Equal(destination, blocked.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void DestroyedVehiclesLeaveTheListAndLiveOnesStay()
    {
        Start();
        var vehicles = Enumerable.Range(0, 3).Select(i => Vehicle(new Vector3(-30, 0, -20 + 5 * i))).ToList();
        manager.listOfNPC.AddRange(vehicles);
        Object.Destroy(vehicles[0]);
        Object.Destroy(vehicles[1]);
        // Object.Destroy takes effect at the end of a frame, so frames are run before listOfNPC
        // must hold only the survivor.
        Game.Run(2);
        Assert.Equal(new[] { vehicles[2] }, manager.listOfNPC);
    }

    [Fact]
    public void VehicleSpeedIsSetOnItsAgent()
    {
        Start();
        var vehicle = Vehicle(new Vector3(-30, 0, -20)).GetComponent<NPCVehicle>();
        vehicle.SetVehSpeed(4);
        vehicle.SetVehTypeAndLocation(VehicleType.SlowMovingVehicle, new Vector3(0, 0, -20));
        Game.Seconds(1);
        // At speed 4 for one second, heading toward x 0, the vehicle goes from x -30 to -26.
        Assert.Equal(-26, vehicle.transform.position.x, 3);
    }

    [Fact]
    public void LaneTrafficSpawnsOutsideThePlayersLane()
    {
        Start();
        // With the AllVehicleManager disabled, spawns here are expected from LaneTraffic. Player1
        // stands on checkpoint 5, so lane 2 must stay empty.
        manager.enabled = false;
        Game.Find("Player1").transform.position = Checkpoint(5).transform.position;
        Game.Seconds(15);
        var spawned = Game.Named("Traffic(Clone)");
        Assert.NotEmpty(spawned);
        Assert.All(spawned, v => Assert.NotEqual(ListOfPoints.Lane2z, v.transform.position.z));
    }

    [Fact]
    public void CheckSpawnNeverPicksTheLaneOfTheId()
    {
        Start();
        var lane = Game.Find<VehicleManager>("LaneTraffic");
        for (var id = 1; id <= 9; id++)
        {
            var lanes = Enumerable.Range(0, 40).Select(i => (int)Game.Call(lane, "CheckSpawn", id)).Distinct().OrderBy(l => l);
            // For id 5, (5 - 1) % 3 + 1 = 2, so forty calls must return lanes 1 and 3 and nothing
            // else.
            Assert.Equal(new[] { 1, 2, 3 }.Where(l => l != (id - 1) % 3 + 1), lanes);
        }
    }

    [Fact]
    public void WalkingIntoAVehicleHandsOverTheMissingPartAndSendsItAway()
    {
        Start();
        // DropItem on Back door L is expected to make the vehicle that touches player1 hand over
        // the backdoor item, be marked dead, then play its sound and turn.
        Game.Call(Game.Find<Repair>("Back door L"), "DropItem");
        var vehicle = Vehicle(new Vector3(-2, 0, 0));
        Game.Run(1);
        Game.Find("Player1").transform.position = new Vector3(-2, 0, 1);
        Game.Run(1);
        Assert.Equal("backdoor", Game.Find<MeshFilter>("Player1 hand").mesh.name);
        Assert.True(vehicle.GetComponent<NPCVehicle>().isDead);
        Game.Run(1);
        Assert.True(vehicle.GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(0, vehicle.transform.rotation.Yaw);
    }

    [Fact]
    public void VehiclesGiveTheItemForTheMissingPartOnlyToAnEmptyHand()
    {
        Start();
        var vehicle = Vehicle(new Vector3(-2, 0, 0));
        var giver = vehicle.transform.Find("Giver").GetComponent<CheckWhatPartsToGive>();
        Game.Run(1);
        // Before any DropItem the giver offers nothing; after Wheel RR drops it must offer
        // itemPrefab1. A player already holding a tool must still not trigger the hand-over.
        Assert.Null(giver.spawnableObject);
        Game.Call(Game.Find<Repair>("Wheel RR"), "DropItem");
        Game.Run(1);
        Assert.Same(giver.itemPrefab1, giver.spawnableObject);
        var player = Game.Find<PlayerController>("Player1");
        player.toolInHand = true;
        player.transform.position = new Vector3(-2, 0, 1);
        Game.Run(1);
        Assert.False(vehicle.GetComponent<NPCVehicle>().isDead);
    }

    [Fact]
    public void BootSendsATouchedVehicleOut()
    {
        Start();
        var first = Vehicle(new Vector3(-30, 0, -20));
        // The second vehicle starts 1.5 units from the first on x. It is the one expected to be
        // marked dead and sent to x -100.
        var second = Vehicle(new Vector3(-28.5f, 0, -20));
        Game.Run(1);
        Assert.False(first.GetComponent<NPCVehicle>().isDead);
        Assert.True(second.GetComponent<NPCVehicle>().isDead);
        Assert.Equal(-100, second.GetComponent<NavMeshAgent>().destination.x);
    }
}
