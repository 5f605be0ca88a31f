/*
 * Checks the two players in Scene2: movement and animator triggers, turning with the road stopped,
 * picking up tools, knocking out the police, the killbox, camera shakes, and the marker and crate
 * timing. Start loads the scene, runs one frame and caches both player transforms in static
 * fields, so each test calls it before using player1 or player2. Tool clones the object held in a
 * Repair component's item field to place a loose tool in the scene.
 */
using EZCameraShake;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static Transform player1, player2;

    static void Start()
    {
        Game.Load("Scene2");
        Game.Run(1);
        player1 = Game.Find("Player1").transform;
        player2 = Game.Find("Player2").transform;
    }

    static GameObject Tool(string part, Vector3 position) =>
        Object.Instantiate(Game.Field<Rigidbody>(Game.Find<Repair>(part), "item").gameObject, position, Quaternion.identity);

    [Fact]
    public void BothPlayersMoveAndSetTheirAnimators()
    {
        Start();
        Game.Run(10, KeyCode.D, KeyCode.UpArrow);
        // With D and Up held for ten frames, step = 5 * 0.2 / √2 ≈ 0.7071, so player1 must end
        // near (-1.293, 7.207) and player2 at x ≈ 2.707.
        var step = 5 * 0.2f / System.MathF.Sqrt(2);
        Assert.Equal(-2 + step, player1.position.x, 3);
        Assert.Equal(6.5f + step, player1.position.z, 3);
        Assert.Equal(2 + step, player2.position.x, 3);
        var animator = player2.GetComponent<Animator>();
        Assert.Equal(true, Game.Parameter(animator, "TriggerToFront"));
        Assert.Equal(true, Game.Parameter(animator, "TriggerToLeft"));
        Game.Run(1);
        Assert.Equal(false, Game.Parameter(animator, "TriggerToFront"));
    }

    [Fact]
    public void WithTheRoadStoppedPlayersWalkAndTurnThenTurnBackWithoutControl()
    {
        Start();
        // The GameManager is disabled and RoadSpeed is zeroed before W and D are held, so the pose
        // read afterward comes from the keys.
        GameManager.instance.enabled = false;
        GameManager.instance.RoadSpeed = 0;
        Game.Run(10, KeyCode.W, KeyCode.D);
        Assert.Equal(18, player1.rotation.Yaw, 2);
        Assert.InRange(player1.position.x, -2, -1.8f);
        Assert.Equal(7.5f, player1.position.z, 1);
        // After RemoveControl, holding W for a second must bring the yaw back to 0 with no change
        // in z.
        WheelManager.instance.RemoveControl();
        Game.Seconds(1, KeyCode.W);
        Assert.Equal(0, player1.rotation.Yaw, 1);
        Assert.Equal(7.5f, player1.position.z, 1);
    }

    [Fact]
    public void VFacingAToolPutsItInTheHand()
    {
        Start();
        var tool = Tool("Door", new Vector3(-2, 0, 8));
        Game.Press(KeyCode.V);
        // A destroyed Unity object compares as false, so this checks that the tool was consumed.
        Assert.False(tool);
        Assert.Equal("door", Game.Find<MeshFilter>("Player1 hand").mesh.name);
        Assert.True(player1.GetComponent<PlayerController>().toolInHand);
    }

    [Fact]
    public void WalkingIntoALaterToolTakesThatToolsLook()
    {
        Start();
        var player = player1.GetComponent<PlayerController>();
        player.toolInHand = true;
        // The Door tool is touched while toolInHand is true. Once the flag is cleared, the Wheel
        // FL tool is touched, and the hand must show the wheel mesh.
        Tool("Door", player1.position);
        Game.Run(1);
        player.toolInHand = false;
        var wheel = Tool("Wheel FL", player1.position);
        Game.Run(1);
        Assert.False(wheel);
        Assert.Equal("wheel", Game.Find<MeshFilter>("Player1 hand").mesh.name);
    }

    [Fact]
    public void VFacingThePoliceKnocksItOut()
    {
        Start();
        player1.position = new Vector3(-8, 0, 6.5f);
        Game.Press(KeyCode.V);
        Assert.True(Game.Find<NPCVehicle>("Police").isDead);
        Game.Seconds(1);
        Assert.True(Game.Find<AudioSource>("Police").isPlaying);
        Assert.True(Game.Find("Police").transform.position.y > 1);
    }

    [Fact]
    public void KillboxDestroysWhatLeavesWithItsParents()
    {
        Start();
        var car = Game.Find("Car");
        var door = Game.Find("Door");
        // Player2 and the Car are moved far off. After one frame, both and the Door must be gone,
        // while player1, left in place, remains.
        player2.position = new Vector3(50, 0, 0);
        car.transform.position = new Vector3(0, 0, 60);
        Game.Run(1);
        Assert.False(player2.gameObject);
        Assert.False(car);
        Assert.False(door);
        Assert.True(player1.gameObject);
    }

    [Fact]
    public void CameraShakesOnShiftInTheZoneAndNearTheRumble()
    {
        Start();
        var shaker = CameraShaker.Instance;
        // The count is read first so the Shift shake shows as one extra instance. That instance
        // must expire, with the camera back at rest, within five seconds.
        var instances = shaker.ShakeInstances.Count;
        Game.Press(KeyCode.LeftShift);
        Assert.Equal(instances + 1, shaker.ShakeInstances.Count);
        Assert.True(Vector3.Distance(shaker.RestPosition, shaker.transform.position) > 0.1f);
        Game.Seconds(5);
        Assert.Equal(instances, shaker.ShakeInstances.Count);
        Assert.True(Vector3.Distance(shaker.RestPosition, shaker.transform.position) < 0.01f);

        // Moving player2 to x -15 must start a shake, and moving it back to x 2 must end it; the
        // cycle runs twice.
        player2.position = new Vector3(-15, 0, 6.5f);
        Game.Seconds(1);
        Assert.True(Vector3.Distance(shaker.RestPosition, shaker.transform.position) > 0.1f);
        player2.position = new Vector3(2, 0, 6.5f);
        Game.Seconds(4);
        Assert.True(Vector3.Distance(shaker.RestPosition, shaker.transform.position) < 0.01f);
        player2.position = new Vector3(-15, 0, 6.5f);
        Game.Seconds(1);
        Assert.True(Vector3.Distance(shaker.RestPosition, shaker.transform.position) > 0.1f);
        player2.position = new Vector3(2, 0, 6.5f);
        Game.Seconds(3);

        // The Rumble's private shake instance must scale to 0.6 with player1 at x 11 and to 0.8 at
        // x 13.
        var rumble = Game.Field<CameraShakeInstance>(Game.Find<ShakeByDistance>("Rumble"), "_shakeInstance");
        player1.position = new Vector3(11, 0, 6.5f);
        Game.Run(1);
        Assert.Equal(0.6f, rumble.ScaleMagnitude, 3);
        player1.position = new Vector3(13, 0, 6.5f);
        Game.Run(1);
        Assert.Equal(0.8f, rumble.ScaleMagnitude, 3);
    }

    [Fact]
    public void MarkerBobsAndCrateIsThrownAfterThreeSeconds()
    {
        Start();
        var marker = Game.Find("Marker").transform;
        var crate = Game.Find("Crate").transform;
        var start = Time.time;
        // Each of 149 single frames checks that the marker's y equals 4 + sin(Time.time). The
        // crate must still sit at x 6 afterward and then move 0.1, which is 5 * 0.02, over the
        // next two frames.
        for (var i = 0; i < 149; i++)
        {
            Game.Run(1);
            Assert.Equal(4 + Mathf.Sin(Time.time), marker.position.y, 3);
        }
        Assert.Equal(6, crate.position.x, 3);
        Game.Run(2);
        Assert.Equal(6 - 5 * 0.02f, crate.position.x, 3);
    }
}
