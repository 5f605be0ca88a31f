using System.Linq;
using EZCameraShake;
using TMPro;
using UnityEngine;
using Xunit;

public class CarTests
{
    static readonly string[] Parts = { "Wheel FL", "Wheel RL", "Wheel FR", "Wheel RR", "Door", "Back door R", "Back door L" };

    static Repair Part(string name) => Game.Find<Repair>(name);

    static void Drop(string name) => Game.Call(Part(name), "DropItem");

    static void Start()
    {
        Game.Load("Scene2");
        Game.Run(1);
    }

    [Fact]
    public void RoadAndTilesScrollAndWrapByTheLoopLength()
    {
        Start();
        var road = Game.Find("road 0").transform;
        var tile = Game.Find("tile 0");
        var x = road.position.x;
        Game.Run(10);
        // At road speed 30, ten frames (0.2 s) move the road 6 back along x.
        Assert.Equal(-6, road.position.x - x, 3);
        Assert.Equal(road.position.x, tile.transform.position.x, 3);
        Game.Seconds(1);
        // After 1.2 s in all the road has moved 36 and wrapped once by the loop length of 200.
        Assert.Equal(x - 36 + 200, road.position.x, 2);
        Assert.Equal(road.position.x, tile.transform.position.x, 3);
        // A tile that has wrapped should no longer carry the grass mesh.
        Assert.NotEqual("grass", tile.GetComponent<MeshFilter>().mesh.name);
    }

    [Fact]
    public void APartDropsAfterItsDelayAndSlowsTheRoad()
    {
        Start();
        var wheels = WheelManager.instance.wheels;
        var start = Time.time;
        Repair dropped = null;
        // Drop times are random but repeat for seed 1; 1500 frames bounds the wait.
        for (var i = 0; i < 1500 && dropped == null; i++)
        {
            Game.Run(1);
            dropped = Parts.Select(Part).FirstOrDefault(p => !p.mesh.enabled);
        }
        Assert.NotNull(dropped);
        Assert.True(Time.time - start >= Game.Field<int>(dropped, "minTime"));
        var debris = Game.Named(dropped.itemType + "(Clone)").Single();
        Assert.NotEqual(Vector3.zero, debris.GetComponent<Rigidbody>().velocity);
        // Each of the seven parts costs a seventh of the full 30, so one loss leaves about 25.714.
        Assert.Equal(30 - 30 / 7f, GameManager.instance.RoadSpeed, 3);
        Assert.Equal(30 - 30 / 7f, TileManager.instance.RoadSpeed, 3);
        // Only four of the parts are wheels, so the list shrinks only when a wheel drops.
        Assert.Equal(dropped.itemType == ItemTypes.Item.wheel ? 3 : 4, wheels.Count);
        Assert.DoesNotContain(dropped, wheels);
    }

    [Fact]
    public void MissingDoorShowsOnTheCar()
    {
        Start();
        // Cleared first so that Single counts only the shake from this drop.
        CameraShaker.Instance.ShakeInstances.Clear();
        Drop("Door");
        Game.Run(1);
        var car = Game.Find<Animator>("Car");
        Assert.Equal(true, Game.Parameter(car, "Door1Fly"));
        Assert.Equal(0.1f, Game.Parameter(car, "SwayAmount"));
        Assert.True(car.GetComponent<AudioSource>().isPlaying);
        Assert.Single(CameraShaker.Instance.ShakeInstances);
        Assert.True(Game.Find("Door smoke").activeSelf);
        Assert.False(Game.Find("Wheel FL smoke").activeSelf);

        Drop("Wheel FL");
        Game.Seconds(1);
        Assert.Equal(true, Game.Parameter(car, "Wheel1Drop"));
        // The shakes from both drops have ended within a second.
        Assert.Empty(CameraShaker.Instance.ShakeInstances);
    }

    [Fact]
    public void SwayFollowsTheNumberOfMissingParts()
    {
        Start();
        var car = Game.Find<Animator>("Car");
        // Sway for one to seven missing parts, in the order of Parts; all seven missing gives 0.
        float[] sway = { 0.1f, 0.1f, 0.3f, 0.5f, 0.9f, 0.9f, 0 };
        for (var i = 0; i < Parts.Length; i++)
        {
            Part(Parts[i]).mesh.enabled = false;
            Game.Run(1);
            Assert.Equal(sway[i], Game.Parameter(car, "SwayAmount"));
        }
    }

    [Fact]
    public void SlowCarSoundFadesInUnder15AndOutAbove()
    {
        Start();
        var sound = GameManager.instance.GetComponent<AudioSource>();
        GameManager.instance.RoadSpeed = 10;
        Game.Run(5);
        Assert.True(sound.isPlaying);
        // Volume changes by 0.1 a frame: 0.5 after five frames below 15, then 0.3 two frames after
        // going back to 30, and stopped within four more.
        Assert.Equal(0.5f, sound.volume, 3);
        GameManager.instance.RoadSpeed = 30;
        Game.Run(2);
        Assert.Equal(0.3f, sound.volume, 3);
        Game.Run(4);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void ThreeHitsWithAToolRepairTheLastMissingPart()
    {
        Start();
        Drop("Wheel FL");
        Drop("Door");
        var player = Game.Find<PlayerController>("Player1");
        // Counted before the repair; a finished repair starts one more coroutine owned by the
        // part.
        var timers = Engine.coroutines.Count(c => c.owner == Part("Door"));
        player.toolInHand = true;
        Game.Run(1, KeyCode.V);
        Game.Call(player, "FixedUpdate");
        Game.Run(1);
        // The V frame above was the first hit, so this second hit leaves the door missing and the
        // third repairs it.
        Game.Press(KeyCode.V);
        Assert.False(Part("Door").mesh.enabled);
        Game.Press(KeyCode.V);
        Assert.True(Part("Door").mesh.enabled);
        Assert.False(player.toolInHand);
        // Wheel FL is still missing, so one seventh of the speed is still lost.
        Assert.Equal(30 - 30 / 7f, GameManager.instance.RoadSpeed, 3);
        Assert.Equal(30 - 30 / 7f, TileManager.instance.RoadSpeed, 3);
        Assert.Equal(timers + 1, Engine.coroutines.Count(c => c.owner == Part("Door")));
    }

    [Fact]
    public void RepairedWheelReturnsToTheWheelList()
    {
        Start();
        foreach (var wheel in Parts.Take(4)) Drop(wheel);
        Assert.DoesNotContain(Part("Wheel RR"), WheelManager.instance.wheels);
        // startCD is set once all four wheels are gone and cleared when one comes back.
        Assert.True(Game.Field<bool>(WheelManager.instance, "startCD"));
        Part("Wheel RR").FinishRepair();
        Assert.Contains(Part("Wheel RR"), WheelManager.instance.wheels);
        Assert.False(Game.Field<bool>(WheelManager.instance, "startCD"));
    }

    [Fact]
    public void NothingIsRepairedWhenNoPartIsMissing()
    {
        Start();
        Drop("Door");
        var player = Game.Find<PlayerController>("Player1");
        player.toolInHand = true;
        // These three hits repair the door, the only missing part, and use up the tool.
        for (var i = 0; i < 3; i++) Game.Press(KeyCode.V);
        var timers = Engine.coroutines.Count(c => c.owner == Part("Door"));
        player.toolInHand = true;
        for (var i = 0; i < 3; i++) Game.Press(KeyCode.V);
        Assert.True(player.toolInHand);
        // With no part missing, the road is back at the full 30.
        Assert.Equal(30, GameManager.instance.RoadSpeed, 3);
        Assert.Equal(timers, Engine.coroutines.Count(c => c.owner == Part("Door")));
    }

    [Fact]
    public void RepairFromZeroSpeedTakesControlForASecond()
    {
        Start();
        var players = new PlayerController[] { Game.Find<PlayerController>("Player1"), Game.Find<PlayerController2>("Player2") };
        GameManager.instance.RoadSpeed = 0;
        GameManager.instance.AddSpeed();
        Assert.All(players, p => Assert.False(p.control));
        // 0.98 s and then 0.04 s bracket the one second without control.
        Game.Seconds(0.98f);
        Assert.All(players, p => Assert.False(p.control));
        Game.Seconds(0.04f);
        Assert.All(players, p => Assert.True(p.control));
    }

    [Fact]
    public void DistanceGrowsWithSpeed()
    {
        Start();
        Game.Run(9);
        // Start's frame counts too: ten frames, 0.2 s at speed 30, give 6 m.
        Assert.Equal("Distance Runaway : 6.00 m", Game.Find<TextMeshProUGUI>("Distance").text);
    }

    [Fact]
    public void LosingEveryPartEndsTheRunWithTheScoreSaved()
    {
        Start();
        // With Start's frame this makes 50 frames, 1 s at speed 30, which is the 30.00 m saved
        // below.
        Game.Run(49);
        foreach (var name in Parts) Drop(name);
        Game.Run(1);
        Assert.Equal("GameOver", Engine.scene);
        // The score text is set one frame after the GameOver scene loads.
        Game.Run(1);
        Assert.Equal("Traveled 30.00 m", Game.Find<TextMeshProUGUI>("Score").text);
        Game.Press(KeyCode.Return);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void TryToRepairFindsTheFirstMissingPart()
    {
        Start();
        var transfer = Game.Find<TransferRepairs>("Car");
        Assert.Null(transfer.TryToRepair());
        Drop("Door");
        Drop("Wheel RL");
        // The first missing part in the transfer's own order is returned, not the one dropped
        // first.
        Assert.Same(Part("Wheel RL"), transfer.TryToRepair());
    }
}
