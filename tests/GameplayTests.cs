/*
 * Plays levels through Manager's public button methods and timers. Game.Play starts a level, and
 * the test calls what a UI button would call, then runs the engine. It then checks panels,
 * Time.timeScale, music, PlayerPrefs and which scene loads. The Engine.Run lengths bracket when a
 * timed step may happen: one check before a deadline and one after it pin the deadline down. A
 * scene load replaces Manager.manager, which is how the tests tell that a reload happened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Takes the message a level manager object gets when the level resumes.</summary>
public class ResumeReceiver : MonoBehaviour
{
    public int resumed;
    /// <summary>
    /// This method is private, so it is reached only through its message name; the test reads the
    /// count.
    /// </summary>
    void EnemiesOffOnLevelResume() => resumed++;
}

public class GameplayTests
{
    [Fact]
    public void GameplayStart()
    {
        var manager = Game.Play(2, tutorial: true);
        // LevelOns is indexed by level minus one, so level 2 turns on entry 1.
        Assert.True(manager.LevelOns[1].activeSelf);
        Assert.False(manager.LevelOns[0].activeSelf);
        Assert.False(manager.DirectionalLight.activeSelf);
        var tutorial = manager.Tutorial.GetComponent<Tutorial>();
        // The tutorial starts with time frozen, yet Engine.Run still fills its circles and shows
        // its text.
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.5f);
        Assert.True(tutorial.leftCircle.fillAmount >= 1 && tutorial.rightCircle.fillAmount >= 1);
        Assert.True(tutorial.Text.activeSelf);
        Engine.Run(5);
        // No off-screen indicator appears until the tutorial is tapped.
        Assert.Empty(manager.offScnInd.indicators);
        tutorial.Tap();
        Assert.Equal(1, Time.timeScale);
        Assert.True(tutorial.controlScreen.activeSelf);
        Assert.False(manager.Tutorial.activeSelf);
        // After the tap, the menu indicator appears by 2.1 s, the customer warning by 3.1 s and
        // the first dialogue line by 5.6 s, and the tutorial is recorded as seen.
        Engine.Run(2.1f);
        Assert.Equal(manager.menu, manager.offScnInd.indicators.Single().target);
        Assert.Equal("", Dialogue.DLG.dlgTxt.text);
        Engine.Run(1);
        Assert.Equal("Customer Here", WarningText.warning.text.text);
        Engine.Run(2.5f);
        Assert.Equal("Pick Up Menu & Take Order From Customer.", Dialogue.DLG.dlgTxt.text);
        Assert.True(PlayerPrefs.HasKey("Tutorial"));
    }

    [Fact]
    public void PauseAndObjectives()
    {
        var manager = Game.Play(1);
        manager.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.False(manager.GamePlayMusic.isPlaying);
        Assert.True(manager.PausePenal.activeSelf);
        // At time scale 0, a second of running leaves Time.time unchanged.
        float time = Time.time;
        Engine.Run(1);
        Assert.Equal(time, Time.time);
        manager.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.True(manager.GamePlayMusic.isPlaying);
        Assert.False(manager.PausePenal.activeSelf);

        manager.obj();
        var objective = manager.ObjectivePenal.GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal(0, Time.timeScale);
        // The objective types itself in while time is frozen, and two frames give three
        // characters. OK closes the panel and shows the whole line at once.
        Engine.Step();
        Engine.Step();
        Assert.Equal("Pro", objective.text);
        manager.OK();
        Assert.False(manager.ObjectivePenal.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Provide Fuel Services In City.", objective.text);
    }

    /// <summary>
    /// A falling cup, 2 above the target and moving down at 5, so it reaches a trigger there within
    /// a second.
    /// </summary>
    static Pickable Drop(Transform onto)
    {
        var item = Scenes.Add<Pickable>("Cup");
        item.gameObject.AddComponent<BoxCollider>();
        item.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, -5, 0);
        item.transform.position = onto.position + new Vector3(0, 2, 0);
        return item;
    }

    [Fact]
    public void LevelFailedAndResume()
    {
        var manager = Game.Play(1);
        var receiver = manager.levels[0].AddComponent<ResumeReceiver>();
        manager.SpawnInvoke();
        var floor = Scenes.Add<LevelFailTrigger>("Floor");
        floor.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The drop warns at once, and the fail panel follows between 1 and 2.8 s, with time
        // frozen.
        Drop(floor.transform);
        Engine.Run(1);
        Assert.Equal("Oops! Don't Drop Anything.", WarningText.warning.text.text);
        Assert.False(manager.LevelFailPenal.activeSelf);
        Engine.Run(1.8f);
        Assert.True(manager.LevelFailPenal.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // Watching the video resumes time and music and sends the resume message to the level
        // once. A second drop then fails again.
        manager.WatchVideoToResume();
        Assert.False(manager.LevelFailPenal.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(manager.GamePlayMusic.isPlaying);
        Assert.Equal(1, receiver.resumed);
        Drop(floor.transform);
        Engine.Run(3);
        Assert.True(manager.LevelFailPenal.activeSelf);

        // Two fail calls in a row show the panel once, between 0.4 and 0.6 s later. After
        // ResumeLevel, no pending failure reopens it.
        manager.ResumeLevel();
        manager.LevelFailed(0);
        manager.LevelFailed(1);
        Engine.Run(0.4f);
        Assert.False(manager.LevelFailPenal.activeSelf);
        Engine.Run(0.2f);
        Assert.True(manager.LevelFailPenal.activeSelf);
        manager.ResumeLevel();
        Engine.Run(1);
        Assert.False(manager.LevelFailPenal.activeSelf);
    }

    [Fact]
    public void DeliverAndComplete()
    {
        var manager = Game.Play(2);
        // Completing a level does not lower stored progress that is already higher: 4 stays 4.
        PlayerPrefs.SetInt("CompletedLevels", 4);
        Engine.Run(1.1f);
        manager.OrderPlacing();
        // Order placing turns on OrderPlace child 2.
        Assert.True(manager.OrderPlace.transform.GetChild(2).gameObject.activeSelf);
        manager.PingOnEachOrderPlacement();
        Engine.Run(1.1f);
        Assert.True(manager.LevelCompletePenal.activeSelf);
        Assert.True(manager.nextLevelBtn.activeSelf);
        Assert.True(manager.RateUsPenal.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
        // Next level reloads the scene: after two frames a new manager runs level 3 with
        // LevelOns[2] on.
        manager.NextLevel();
        Engine.Step();
        Engine.Step();
        Assert.NotSame(manager, Manager.manager);
        Assert.Equal(3, Manager.manager.LevelNum);
        Assert.True(Manager.manager.LevelOns[2].activeSelf);
    }

    [Fact]
    public void LevelFiveCompleteHidesNextAndSavesTheLevel()
    {
        var manager = Game.Play(5);
        // Level 5 shows no next button, and completing it saves 5.
        manager.LevelComplete(0);
        Engine.Run(0.3f);
        Assert.True(manager.LevelCompletePenal.activeSelf);
        Assert.False(manager.nextLevelBtn.activeSelf);
        Assert.True(manager.RateUsPenal.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void SkipRestartAndMenusLoadTheirScenes()
    {
        var manager = Game.Play(1);
        // Skipping shows the loading screen and swaps the manager between 0.9 and 1.1 s, moving to
        // level 2 and saving 1 as completed.
        manager.skipNextLevel();
        Assert.True(manager.loading.activeSelf);
        Engine.Run(0.9f);
        Assert.Same(manager, Manager.manager);
        Engine.Run(0.2f);
        Assert.Equal(2, Manager.manager.LevelNum);
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));

        manager = Manager.manager;
        // Restart reloads the same level under a new manager, while skipping from level 5 goes to
        // the main menu.
        manager.Restart();
        Engine.Step();
        Engine.Step();
        Assert.NotSame(manager, Manager.manager);
        Assert.Equal(2, Manager.manager.LevelNum);
        Game.Play(5).skipNextLevel();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // Days and MainMenu each load their scene after one frame.
        Game.Play(1).Days();
        Engine.Step();
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Game.Play(1).MainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void RateUs()
    {
        var manager = Game.Play(1);
        manager.RateUs();
        Assert.True(manager.RateUsPenal.activeSelf);
        // Later only hides the panel, and Rate_yes opens the store page and hides the panel as
        // well.
        manager.Later();
        Assert.False(manager.RateUsPenal.activeSelf);
        manager.RateUs();
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Game.Console(manager.Rate_yes));
        Assert.False(manager.RateUsPenal.activeSelf);
    }
}
