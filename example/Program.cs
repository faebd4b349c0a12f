// The start: loads the level selection, picks a level and plays it as a player would, takes the
// customer's menu, then steps the engine and prints what the player sees.
//   dotnet run --project example [-- LEVEL [SECONDS]]
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// Last text printed under each label, so Show can print only changes.
    /// </summary>
    static readonly Dictionary<string, string> seen = new Dictionary<string, string>();

    static void Main(string[] args)
    {
        // Without arguments this plays level 1 for 120 seconds of game time; a non-numeric
        // argument makes Parse throw.
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        float seconds = args.Length > 1 ? float.Parse(args[1]) : 120;
        if (level < 1 || level > Scenes.Levels)
        {
            Console.WriteLine("The scenes hold levels 1 to " + Scenes.Levels + ".");
            return;
        }
        Scenes.Register();
        SceneManager.LoadScene("LevelSelection");
        Engine.Run(1.1f);
        var selection = UnityEngine.Object.FindObjectsOfType<EnvoirnmentSelection>()[0];
        // Level 1 is never locked; level n is checked through locks[n - 2], so locks[0] belongs to
        // level 2, and it counts as locked while its parent Button is not interactable.
        bool Locked() => level > 1 && !selection.locks[level - 2].GetComponentInParent<UnityEngine.UI.Button>().interactable;
        // A locked level is opened the way the screen offers: a video for each level.
        while (Locked() && selection.WathBtn.activeSelf) selection.WatchVideoToUnlockLevel();
        if (Locked())
        {
            Console.WriteLine("Level " + level + " is locked.");
            return;
        }
        selection.Level(level);
        selection.Play();
        while (Manager.manager == null) Engine.Step();

        var manager = Manager.manager;
        var panels = new[] { manager.Tutorial, manager.ObjectivePenal, manager.PausePenal, manager.WaitMoreTimeDlg, manager.LevelFailPenal, manager.LevelCompletePenal };
        float end = Time.time + seconds;
        bool menuTaken = false;
        // Each step reports what changed, taps through tutorial text, takes the menu once, and
        // ends early when a fail or complete panel opens.
        while (Time.time < end)
        {
            Engine.Step();
            Show("dialogue", Dialogue.DLG.curDlg);
            Show("warning", WarningText.warning && WarningText.warning.Toasted ? WarningText.warning.text.text : null);
            Show("timer", TimeController.Instance ? TimeController.Instance.timeText.text : null);
            foreach (var panel in panels) Show(panel.name, panel.activeSelf ? "open" : null);
            if (manager.Tutorial.activeSelf && manager.Tutorial.GetComponent<Tutorial>().Text.activeSelf)
                manager.Tutorial.GetComponent<Tutorial>().Tap();
            // menuTaken keeps the pick from firing again on later steps while the same dialogue
            // stays up.
            if (!menuTaken && Dialogue.DLG.curDlg == "Pick Up Menu & Take Order From Customer." && manager.OrderPlace != null)
            {
                menuTaken = true;
                manager.menu.GetComponent<Pickable>().OnPicked.Invoke();
            }
            if (manager.LevelFailPenal.activeSelf || manager.LevelCompletePenal.activeSelf) break;
        }
    }

    /// <summary>
    /// A null value forgets the label, so text that disappears and returns is printed again; equal
    /// text on later steps is skipped.
    /// </summary>
    static void Show(string what, string now)
    {
        if (now == null)
        {
            seen.Remove(what);
            return;
        }
        if (seen.TryGetValue(what, out var before) && before == now) return;
        seen[what] = now;
        // The time is padded to six characters with two decimals, for example "[  3.40] timer:
        // 1:57".
        Console.WriteLine($"[{Time.time,6:F2}] {what}: {now}");
    }
}
