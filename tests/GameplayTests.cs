using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    [Fact]
    public void J07_GameplayStart()
    {
        var manager = Game.Play(2, tutorial: true);
        Assert.True(manager.LevelOns[1].activeSelf);
        Assert.False(manager.LevelOns[0].activeSelf);
        Assert.False(manager.DirectionalLight.activeSelf);
        var tutorial = manager.Tutorial.GetComponent<Tutorial>();
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.5f);
        Assert.True(tutorial.leftCircle.fillAmount >= 1 && tutorial.rightCircle.fillAmount >= 1);
        Assert.True(tutorial.Text.activeSelf);
        Engine.Run(5);
        Assert.Empty(manager.offScnInd.indicators);
        tutorial.Tap();
        Assert.Equal(1, Time.timeScale);
        Assert.True(tutorial.controlScreen.activeSelf);
        Assert.False(manager.Tutorial.activeSelf);
        Engine.Run(2.1f);
        Assert.Equal(manager.menu, manager.offScnInd.indicators.Single().target);
        Assert.Equal("", Dialogue.DLG.dlgTxt.text);
        Engine.Run(1);
        Assert.Equal("Customer Here", WarningText.warning.text.text);
        Engine.Run(2.5f);
        Assert.Equal("Pick Up Menu & Take Order From Customer.", Dialogue.DLG.dlgTxt.text);
        Assert.True(PlayerPrefs.HasKey("Tutorial"));
    }
}
