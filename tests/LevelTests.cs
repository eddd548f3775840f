/*
 * Runs the example's level under xUnit, with a fresh instance for each test whose constructor
 * captures console output, restores the time scale and rebuilds the level. Each test then drives
 * the level through Level.Line and checks its objects and static timers. The level, the engine's
 * object list, Time and Input are all static and shared, so parallel runs are disabled. Printed
 * sound names land in the captured output, where the tests look for them. Frame counts convert to
 * seconds at 0.02 s a frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's level afresh and plays it through its lines, as the start does.
public class LevelTests
{
    readonly StringWriter output = new();

    public LevelTests()
    {
        Console.SetOut(output);
        // Time is static and survives from one test to the next, so the scale is put back before
        // the level is rebuilt.
        Time.timeScale = 1;
        Engine.Load(Level.Build);
    }

    static Vector3 Egg => Level.egg.transform.position;
    static Vector3 Camera => Level.cam.transform.position;
    static PlayerController Player => Level.egg.GetComponent<PlayerController>();
    static int Toasts => Engine.objects.FindAll(o => o.name == "toast").Count;

    [Fact]
    public void CountdownRunsOutToTheBrokenEggAndRemovesIt()
    {
        // 1490 frames take 29.8 s off the 30 s timer, leaving 0.20, and 20 more frames reach zero.
        Level.Line("1490");
        Assert.Equal("0.20", Level.timerText.text);
        Assert.False(Level.brokenEgg.enabled);
        Level.Line("20");
        Assert.Equal("0.00", Level.timerText.text);
        Assert.True(Level.brokenEgg.enabled);
        Assert.True(Level.egg == null);
    }

    [Fact]
    public void HardKnockBreaksTheEggAndRemovesItAfterTwoSeconds()
    {
        // An upward relative speed of 0.9 is expected to leave the egg whole, while 2 breaks it.
        Level.Line("hit 0.9");
        Assert.False(Level.brokenEgg.enabled);
        Level.Line("hit 2");
        Assert.True(Level.brokenEgg.enabled);
        Assert.False(Level.countText.gameObject.activeSelf);
        Assert.Contains("sound mortBrutale", output.ToString());
        // Counting the hit's own frame, 91 frames make 1.82 s, short of two seconds; 20 more
        // frames pass it.
        Level.Line("90");
        Assert.True(Level.egg != null);
        Level.Line("20");
        Assert.True(Level.egg == null);
        var camera = Camera;
        Level.Line("10");
        Assert.Equal(camera, Camera);
    }

    [Fact]
    public void ArrowsRollTheEggAndTheCameraFollowsWithLagAtItsOffset()
    {
        Level.Line("right up 50");
        Assert.True(Egg.x > 1 && Egg.z > 1);
        Assert.InRange(Camera.x, 0.1f, Egg.x - 1);
        Level.Line("left down 50");
        Level.Line("500");
        // After 500 idle frames, the camera is expected back at the offset (0, 2, -5) it had when
        // built, with the egg at (0, 1, 0) and the camera at (0, 3, -5).
        Assert.Equal(Egg.x, Camera.x, 2);
        Assert.Equal(Egg.y + 2, Camera.y, 2);
        Assert.Equal(Egg.z - 5, Camera.z, 2);
    }

    [Fact]
    public void WindPushesTheEggOnlyWhileInside()
    {
        Level.Line("enter windArea 50");
        // A strength of 2 for one second is expected to give a speed of 2 along z. Nothing in the
        // engine slows a body, so the speed is kept after leaving.
        Assert.Equal(2, Level.egg.GetComponent<Rigidbody>().velocity.z, 3);
        Level.Line("exit windArea 50");
        Assert.Equal(2, Level.egg.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void ToasterLaunchesAPulledToastEveryOneAndAHalfSecondsInTheBreadArea()
    {
        Level.Line("enter breadArea");
        var toast = Engine.objects.Find(o => o.name == "toast");
        Assert.Equal(-0.981f, toast.GetComponent<ConstantForce>().force.y);
        // Counting the entering frame, 71 frames reach 1.42 s with one toast. Ten more frames
        // reach 1.62 s, past 1.5 s, with a second toast, and none is added after leaving.
        Level.Line("70");
        Assert.Equal(1, Toasts);
        Level.Line("10");
        Assert.Equal(2, Toasts);
        Level.Line("exit breadArea 200");
        Assert.Equal(2, Toasts);
    }

    [Fact]
    public void TimePickupAddsThreeSecondsOnceAndShowsPlusThreeForTwoSeconds()
    {
        float timer = CountDownScript.timer;
        Level.Line("enter giveTime");
        // The three seconds come back less the single 0.02 s frame that the line runs.
        Assert.Equal(timer + 3 - 0.02f, CountDownScript.timer, 3);
        Assert.False(Engine.objects.Find(o => o.tag == "giveTime").activeSelf);
        Assert.True(Level.plus.GetComponent<MeshRenderer>().enabled);
        Level.Line("100");
        Assert.False(Level.plus.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void WinZoneShowsTheWinRemovesTheEggAndFreezesTime()
    {
        Level.Line("enter winZone");
        Assert.True(Level.winEgg.enabled);
        Assert.True(Level.egg == null);
        Level.Line("100");
        // Time scale 0 makes deltaTime 0, so the timer still reads its starting 30.00 after 100
        // frames.
        Assert.Equal("30.00", Level.timerText.text);
    }

    [Fact]
    public void FallOrEndOfLifeTimeBreaksTheEggButNoLifeTimeNever()
    {
        Level.Line("fall");
        Assert.True(Level.brokenEgg.enabled);
        Level.Line("100");
        Assert.Single(output.ToString().Split('\n'), "sound mort");
        Assert.True(Level.egg == null);
        Engine.Load(Level.Build);
        // A life time of 0.1 s runs out within 10 frames, which is 0.2 s, while a life time of 0
        // is expected never to break the egg.
        Player.lifeTime = 0.1f;
        Level.Line("10");
        Assert.True(Level.brokenEgg.enabled);
        Engine.Load(Level.Build);
        Player.lifeTime = 0;
        Level.Line("10");
        Assert.False(Level.brokenEgg.enabled);
    }

    [Fact]
    public void ResetButtonRestoresTheCountdownAndRearmsTheDefeat()
    {
        // 1600 frames are 32 s, past the 30 s timer, and after reset the line's one frame leaves
        // 29.98.
        Level.Line("1600");
        Level.Line("reset");
        Assert.Equal("29.98", Level.timerText.text);
        Level.Line("1600");
        Assert.Equal(0f, CountDownScript.timer);
    }

    [Fact]
    public void SpaceReloadsAFreshLevel()
    {
        Level.Line("right 50");
        Level.Line("enter winZone");
        Level.Line("space");
        Assert.Equal(new Vector3(0, 1, 0), Egg);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(30f, CountDownScript.timer);
    }

    [Fact]
    public void GravityIsReducedAndTheFanFloaterAndClickedTimerTurn()
    {
        // Gravity is cleared first, so the value checked comes from this load and not from an
        // earlier test.
        Physics.gravity = default;
        Engine.Load(Level.Build);
        Assert.Equal(new Vector3(0, -0.8f, 0), Physics.gravity);
        Level.Line("50");
        // 50 frames are one second: the fan is expected at 720 degrees and the floater at 45,
        // while the dial stays still until clicked.
        Assert.Equal(720, Level.fan.transform.eulerAngles.z, 1);
        Assert.Equal(45, Level.floater.transform.eulerAngles.z, 1);
        Assert.Equal(0, Level.dial.transform.eulerAngles.z);
        Level.Line("dial 50");
        Assert.Equal(110, Level.dial.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void MicrowaveDoorSwingsAndReversesAtItsStops()
    {
        Level.Line("10");
        Assert.Equal(-30, Level.door.transform.eulerAngles.x, 2);
        Level.Line("enter buteeBas 10");
        // The changes match the speeds set in Build: +12 in 0.2 s is 60 degrees a second, then -18
        // in 0.2 s is 90.
        Assert.Equal(-18, Level.door.transform.eulerAngles.x, 2);
        Level.Line("enter buteeHaut 10");
        Assert.Equal(-36, Level.door.transform.eulerAngles.x, 2);
    }
}
