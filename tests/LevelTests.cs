using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's level afresh and plays it through its lines, as the start does.
public class LevelTests
{
    public LevelTests()
    {
        Time.timeScale = 1;
        Engine.Load(Level.Build);
    }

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
}
