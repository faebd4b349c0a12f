/*
 * Covers the order-taking and timing flow run by the game manager: reading the menu, the customer
 * wait timer and its extension dialog, warning and dialogue text, the floating customer message
 * and customer spawning. Each test starts level 1 with Game.Play and advances simulated time.
 * Values are read from the shared TimeController, WarningText and Dialogue instances.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OrderTests
{
    [Fact]
    public void TakeTheOrder()
    {
        var manager = Game.Play(1);
        Engine.Run(3.1f);
        var menu = manager.LevelOrders[0];
        // Picking the menu points the single indicator at order place child 0.
        manager.menu.GetComponent<Pickable>().OnPicked.Invoke();
        Assert.Equal(manager.OrderPlace.transform.GetChild(0), manager.offScnInd.indicators.Single().target);
        // Order items are ticked one by one. The second is ticked within 5.5 seconds, with the
        // scrollbar then at 1.
        Game.Until(() => menu.orderItems[0].check.sprite != null, 2.1f);
        Assert.Null(menu.orderItems[1].check.sprite);
        var scrollbar = menu.orderItems[1].check.transform.parent.GetComponentInChildren<Scrollbar>();
        Game.Until(() => menu.orderItems[1].check.sprite != null, 5.5f);
        Assert.Equal(1, scrollbar.value, 1);
        // The go-to-kitchen line turns on the first level and hides the menu panel.
        Game.Until(() => Dialogue.DLG.curDlg == "Go To Kitchen & Get The Order Done", 1.6f);
        Assert.True(manager.levels[0].activeSelf);
        Assert.False(scrollbar.transform.parent.gameObject.activeSelf);
        var timer = TimeController.Instance;
        // The first countdown shows 00:59; the next step shows the start warning, and a second
        // later the clock tween is back at its origin.
        Game.Until(() => timer.timeText.text == "00:59", 1.1f);
        Engine.Step();
        Assert.Equal("Recipe Time Started. You need to Deliver Order In Time", WarningText.warning.text.text);
        Engine.Run(1);
        Assert.Equal(Vector3.zero, timer.clockTween.transform.localPosition);
    }

    [Fact]
    public void LevelTimer()
    {
        var manager = Game.Play(1);
        var timer = TimeController.Instance;
        // Fractions of a second are dropped: 19.5 seconds left shows 00:19, and 15.5 left shows
        // 00:15, by which point the text has turned from white to red.
        timer.SetLevelTime(20);
        Engine.Run(0.5f);
        Assert.Equal("00:19", timer.timeText.text);
        Assert.Equal(Color.white, timer.timeText.color);
        Engine.Run(4);
        Assert.Equal("00:15", timer.timeText.text);
        Assert.Equal(Color.red, timer.timeText.color);
        Assert.False(manager.WaitMoreTimeDlg.activeSelf);
        // The wait-more dialog appears between 4.5 and 8.5 seconds in. Five seconds later its
        // countdown circle is between 0.3 and 0.6, and after five more the dialog is gone with
        // 00:01 left.
        Engine.Run(4);
        Assert.True(manager.WaitMoreTimeDlg.activeSelf);
        Engine.Run(5);
        Assert.InRange(manager.watchVideoCountDownCircle.fillAmount, 0.3f, 0.6f);
        Engine.Run(5);
        Assert.False(manager.WaitMoreTimeDlg.activeSelf);
        Assert.Equal("00:01", timer.timeText.text);
        // At zero the customer-left warning shows first and the fail panel follows within 2 more
        // seconds.
        Engine.Run(3);
        Assert.Equal("Customer Left After Waiting", WarningText.warning.text.text);
        Assert.False(manager.LevelFailPenal.activeSelf);
        Engine.Run(2);
        Assert.True(manager.LevelFailPenal.activeSelf);
    }

    [Fact]
    public void MoreWaitingTime()
    {
        var manager = Game.Play(1);
        var timer = TimeController.Instance;
        timer.SetLevelTime(16);
        Game.Until(() => manager.WaitMoreTimeDlg.activeSelf, 4.1f);
        // Watching the video hides the dialog, resets the display to 00:29 and turns it back to
        // white.
        manager.WatchVideoToAddCustomerWaitTime();
        Assert.False(manager.WaitMoreTimeDlg.activeSelf);
        Engine.Step();
        Assert.Equal("00:29", timer.timeText.text);
        Assert.Equal(Color.white, timer.timeText.color);

        Game.Until(() => manager.WaitMoreTimeDlg.activeSelf, 18.1f);
        Engine.Run(2);
        // Cancelling hides the dialog and freezes its countdown circle, while the level timer
        // keeps running below 00:08.
        manager.CencelVideoToAddCustomerWaitTime();
        float circle = manager.watchVideoCountDownCircle.fillAmount;
        Assert.False(manager.WaitMoreTimeDlg.activeSelf);
        Engine.Run(2);
        Assert.Equal(circle, manager.watchVideoCountDownCircle.fillAmount);
        Assert.True(string.CompareOrdinal(timer.timeText.text, "00:08") < 0);

        // SelfCallReward gives the same reset to 00:29.
        manager.SelfCallReward();
        Engine.Step();
        Assert.Equal("00:29", timer.timeText.text);
    }

    [Fact]
    public void Messages()
    {
        var manager = Game.Play(1);
        var warning = WarningText.warning;
        // Warnings queue: "Second" shows only after the 1-second duration of "First" has run out.
        warning.ShowWarning("First", 1);
        warning.ShowWarning("Second", 1);
        Engine.Run(0.5f);
        Assert.Equal("First", warning.text.text);
        Engine.Run(0.6f);
        Assert.Equal("Second", warning.text.text);

        // Dialogue is typed one character at a time, about 0.06 seconds each. A new UpdateDlg
        // replaces the text being typed.
        Dialogue.DLG.UpdateDlg("Hello");
        Assert.Equal("H", Dialogue.DLG.dlgTxt.text);
        Engine.Run(0.06f);
        Assert.Equal("He", Dialogue.DLG.dlgTxt.text);
        Dialogue.DLG.UpdateDlg("Bye");
        Engine.Run(1);
        Assert.Equal("Bye", Dialogue.DLG.dlgTxt.text);

        // The panel is expected hidden 1.1 seconds after the second call and visible 2 seconds
        // after the third.
        manager.showVidNotPanel();
        Engine.Run(2);
        manager.showVidNotPanel();
        Engine.Run(1.1f);
        Assert.False(manager.vidNotPanel.activeSelf);
        manager.showVidNotPanel();
        Engine.Run(2);
        Assert.True(manager.vidNotPanel.activeSelf);

        // With prefs cleared and time stopped, the first NoteOk swaps the note for the tutorial.
        // After a Tap, the second NoteOk closes the tutorial and restores a time scale of 1.
        PlayerPrefs.DeleteAll();
        manager.NotePanel.SetActive(true);
        Time.timeScale = 0;
        manager.NoteOk();
        Assert.False(manager.NotePanel.activeSelf);
        Assert.True(manager.Tutorial.activeSelf);
        manager.Tutorial.GetComponent<Tutorial>().Tap();
        manager.NoteOk();
        Assert.False(manager.Tutorial.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HumanMessageFollowsItsTarget()
    {
        Game.Play(1);
        Scenes.Add<Camera>("Camera").tag = "MainCamera";
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        var message = new GameObject("Message", typeof(RectTransform)).AddComponent<HumanMsgController>();
        message.transform.parent = canvas.transform;
        message.myCanvas = canvas;
        message.Msg = Scenes.Add<Text>("Text", message.transform);
        var target = Scenes.Make("Customer").transform;
        target.position = new Vector3(1, 2, 10);
        // The message stays inactive until the test turns it on.
        Engine.Step();
        Assert.False(message.gameObject.activeSelf);
        message.gameObject.SetActive(true);
        message.SetText("Thanks!");
        message.setTarget(target, new Vector3(0, 50, 0));
        message.StartCoroutine(message.OffAfter(2));
        Engine.Step();
        // The message sits at the target's screen point plus the 50-pixel y offset, with z set to
        // 0.
        var screen = Camera.main.WorldToScreenPoint(target.position);
        Assert.Equal(new Vector3(screen.x, screen.y + 50, 0), message.transform.position);
        Assert.Equal("Thanks!", message.Msg.text);
        // OffAfter(2) hides the message after 2 seconds.
        Engine.Run(2);
        Assert.False(message.gameObject.activeSelf);
    }

    [Fact]
    public void CustomersAndOrder()
    {
        var manager = Game.Play(1);
        // Three customer spawners, each with exactly two spawned groups whose first customer is
        // active.
        var customers = Object.FindObjectsOfType<CustomerOnOff>();
        Assert.Equal(3, customers.Length);
        Assert.All(customers, c => Assert.Equal(2, c.groups.Count(g => g.spawned && g.Customers[0].activeSelf)));
        Assert.Null(manager.OrderPlace);
        Engine.Run(1.1f);
        // OrderPlace is set within 1.1 seconds to the order place of exactly one group outside the
        // first spawner. That place is active, and its child 0 is the only entry on the indicator
        // stack.
        var ordering = customers.Skip(1).SelectMany(c => c.groups).Single(g => g.orderPlace == manager.OrderPlace);
        Assert.True(ordering.spawned && ordering.orderPlace.activeSelf);
        Assert.Equal(ordering.orderPlace.transform.GetChild(0), LevelIndicatorManager.lvlIndMgr.targetStack.Single());
    }
}
