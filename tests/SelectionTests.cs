/*
 * Tests drive the level-selection screen through the Game and Engine helpers. They cover unlocking
 * from the saved CompletedLevels count, the timed age and gender prompts, loading into a level,
 * sound toggling and leaving the screen. Each test starts with Game.Fresh() and then sets
 * PlayerPrefs before calling Game.Selection(), so the screen builds from those saved values.
 * Engine.Run and Engine.Step move time on before the asserts, and the asserts depend on that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectionTests
{
    /// <summary>
    /// Lists, in locks order, whether the Button above each lock accepts clicks; true means that
    /// level can be picked.
    /// </summary>
    static bool[] Open(EnvoirnmentSelection selection) =>
        selection.locks.Select(l => l.GetComponentInParent<Button>().interactable).ToArray();

    [Fact]
    public void LevelSelectionOpens()
    {
        Game.Fresh();
        // With two levels completed, only the first two buttons open, yet every lock object stays
        // active. Volume 0 keeps the music playing but muted.
        PlayerPrefs.SetInt("CompletedLevels", 2);
        PlayerPrefs.SetInt("Volume", 0);
        var selection = Game.Selection();
        Assert.Equal(new[] { true, true, false, false }, Open(selection));
        Assert.True(selection.locks.All(l => l.activeSelf));
        var music = selection.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.mute);
        Assert.True(selection.WathBtn.activeSelf);
        var prompt = selection.ageDlg.transform.parent.gameObject;
        // The prompt is hidden at 0.9 and shown by 1.1, so it appears between those two times.
        Engine.Run(0.9f);
        Assert.False(prompt.activeSelf);
        Engine.Run(0.2f);
        Assert.True(prompt.activeSelf);
        Assert.Equal("Got", PlayerPrefs.GetString("Info"));

        // PlayerPrefs are not reset here, so the "Info" value saved above is still set when the
        // screen loads a second time.
        PlayerPrefs.SetInt("CompletedLevels", 4);
        PlayerPrefs.SetInt("Volume", 1);
        selection = Game.Selection();
        Engine.Run(1.5f);
        Assert.False(selection.ageDlg.transform.parent.gameObject.activeSelf);
        Assert.False(selection.WathBtn.activeSelf);
        Assert.False(selection.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void PickLevelAndPlay()
    {
        Game.Fresh();
        var selection = Game.Selection();
        var bar = selection.lodingBar;
        // Picking a level shows the play button and stores the number in Global.Level before
        // anything loads.
        selection.Level(3);
        Assert.True(selection.PlayBtn.activeSelf);
        Assert.Equal(3, Global.Level);
        selection.Play();
        Assert.True(selection.loading.activeSelf);
        Assert.False(selection.GetComponent<AudioSource>().isPlaying);
        // The scene is unchanged at 0.06 but is Envoirnment by 0.16 in total, with the bar left at
        // 0.9.
        Engine.Run(0.06f);
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Engine.Run(0.1f);
        Assert.Equal("Envoirnment", Application.loadedLevelName);
        Assert.Equal(0.9f, bar.fillAmount);
        // One more frame passes the chosen level on to the level manager's LevelNum.
        Engine.Step();
        Assert.Equal(3, Manager.manager.LevelNum);
    }

    [Fact]
    public void AgeAndGenderPrompt()
    {
        Game.Fresh();
        var selection = Game.Selection();
        Engine.Run(1.1f);
        // The OK button tracks only whether the field is empty: "2" and "25" both enable it.
        selection.ageInp.text = "2";
        Assert.True(selection.ageOKBtn.activeSelf);
        selection.ageInp.text = "";
        Assert.False(selection.ageOKBtn.activeSelf);
        selection.ageInp.text = "25";
        Assert.True(selection.ageOKBtn.activeSelf);
        selection.AgeSubmit();
        // After submitting, the age dialog returns to its from position, the gender dialog sits at
        // zero, and the age is saved as text.
        Engine.Run(1.1f);
        Assert.Equal("25", PlayerPrefs.GetString("Age"));
        Assert.Equal(Vector3.zero, selection.genderDlg.transform.localPosition);
        Assert.Equal(selection.ageDlg.from, selection.ageDlg.transform.localPosition);

        selection.Male.isOn = true;
        Assert.True(selection.genderOKBtn.activeSelf);
        // Turning Female on clears Male, and the OK button stays enabled while either toggle is
        // on.
        selection.Female.isOn = true;
        Assert.False(selection.Male.isOn);
        Assert.True(selection.genderOKBtn.activeSelf);
        selection.Female.isOn = false;
        Assert.False(selection.genderOKBtn.activeSelf);
        selection.Female.isOn = true;
        selection.GenderSubmit();
        Assert.Equal("Female", PlayerPrefs.GetString("Gender"));
    }

    [Fact]
    public void UnlockNextLevel()
    {
        Game.Fresh();
        PlayerPrefs.SetInt("CompletedLevels", 2);
        var selection = Game.Selection();
        // Starting from 2 completed, each unlock raises the count by one and frees the matching
        // index: 2 becomes 3 and locks[2] goes, then 3 becomes 4 and locks[3] goes.
        selection.UnlockNextLevel();
        Assert.False(selection.locks[2].activeSelf);
        Assert.Equal(new[] { true, true, true, false }, Open(selection));
        Assert.Equal(3, PlayerPrefs.GetInt("CompletedLevels"));
        selection.WatchVideoToUnlockLevel();
        Assert.False(selection.locks[3].activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
        // At 4 completed, another unlock leaves the count at 4.
        selection.UnlockNextLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void VideoAfterLeavingTheScreenUnlocksNothing()
    {
        Game.Fresh();
        PlayerPrefs.SetInt("CompletedLevels", 1);
        Game.Selection().Back();
        Engine.Step();
        // A rewarded video that finishes after the screen was left must not add to the completed
        // count.
        ConsoliAds.Instance.ShowRewardedVideo(2);
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void SoundOnOff()
    {
        Game.Fresh();
        var selection = Game.Selection();
        Assert.False(selection.GetComponent<AudioSource>().mute);
        // Toggling mutes or unmutes every AudioSource, swaps the button sprite and saves 0 or 1.
        // The in-level manager must behave the same way.
        selection.VolumeOffOn();
        Assert.True(Object.FindObjectsOfType<AudioSource>().All(a => a.mute));
        Assert.Same(selection.volOff, selection.Volume.GetComponent<Image>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        selection.VolumeOffOn();
        Assert.True(Object.FindObjectsOfType<AudioSource>().All(a => !a.mute));
        Assert.Same(selection.volOn, selection.Volume.GetComponent<Image>().sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));

        var manager = Game.Play(1);
        manager.VolumeOffOn();
        Assert.True(Object.FindObjectsOfType<AudioSource>().All(a => a.mute));
        Assert.Same(manager.volOff, manager.Volume.GetComponent<Image>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
        manager.VolumeOffOn();
        Assert.True(Object.FindObjectsOfType<AudioSource>().All(a => !a.mute));
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
    }

    [Fact]
    public void BackToMainMenu()
    {
        Game.Fresh();
        var selection = Game.Selection();
        // Escape is ignored while the loading panel is active. Once it is hidden, Escape returns
        // to MainMenu, and so does Back.
        selection.loading.SetActive(true);
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        selection.loading.SetActive(false);
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Game.Selection().Back();
        Engine.Step();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
