/*
 * Drives scenes through the Game and Program helpers and checks the menu flow: the intro video
 * hands off to the main menu, the menu buttons switch scenes or quit, the menu image starts moving
 * after a delay, and the controls page needs two key presses before the game scene loads.
 */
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
        // The scene must still be Intro at 1.8 seconds and must have changed by 2.0, which pins
        // the hand-off inside that 0.2-second window.
        Game.Seconds(1.8f);
        Assert.Equal("Intro", Engine.scene);
        Game.Seconds(0.2f);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Theory]
    [InlineData("Play", "Controls")]
    [InlineData("Credits", "Credits")]
    public void MenuButtonsLoadTheirScenes(string button, string scene)
    {
        Game.Load("MainMenu");
        Program.Run("click " + button);
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void ExitQuits()
    {
        Game.Load("MainMenu");
        Program.Run("click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuImageMovesAlongXAfterAWait()
    {
        Game.Load("MainMenu");
        Game.Seconds(0.3f);
        Assert.Equal(0, Game.Find("Image").transform.position.x);
        Game.Seconds(0.1f);
        var x = Game.Find("Image").transform.position.x;
        Game.Seconds(1);
        // Over one second the image must move 3 units along x, checked to two decimal places.
        Assert.Equal(3, Game.Find("Image").transform.position.x - x, 2);
    }

    [Fact]
    public void FirstKeyTurnsThePageAndSecondStartsTheGame()
    {
        Game.Load("Controls");
        Game.Run(1);
        Game.Press(KeyCode.Space);
        Assert.False(Game.Find("i1").activeSelf);
        Assert.True(Game.Find("i2").activeSelf);
        Assert.Equal("Controls", Engine.scene);
        Game.Press(KeyCode.Space);
        Assert.Equal("Scene2", Engine.scene);
    }
}
