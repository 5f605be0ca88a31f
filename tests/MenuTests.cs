using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroVideoPlaysIntoTheMainMenu()
    {
        Game.Load("Intro");
        Game.Run(2);
        Assert.NotNull(Game.Find<RawImage>("Screen").texture);
        Assert.True(Game.Find<AudioSource>("Video").isPlaying);
        Game.Seconds(2);
        Assert.Equal("MainMenu", Engine.scene);
    }
}
