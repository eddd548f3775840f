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
        Time.timeScale = 1;
        Engine.Load(Level.Build);
    }

    static Vector3 Camera => Level.cam.transform.position;

    [Fact]
    public void CountdownRunsOutToTheBrokenEggAndRemovesIt()
    {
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
        Level.Line("hit 0.9");
        Assert.False(Level.brokenEgg.enabled);
        Level.Line("hit 2");
        Assert.True(Level.brokenEgg.enabled);
        Assert.False(Level.countText.gameObject.activeSelf);
        Assert.Contains("sound mortBrutale", output.ToString());
        Level.Line("90");
        Assert.True(Level.egg != null);
        Level.Line("20");
        Assert.True(Level.egg == null);
        var camera = Camera;
        Level.Line("10");
        Assert.Equal(camera, Camera);
    }
}
