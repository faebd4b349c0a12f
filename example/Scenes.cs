// The host's part for the two scenes the scripts run in: what the scene files would hold (the
// GameObjects, their components, the Inspector values and the UnityEvents wired there), built in
// code. Buttons are pressed by calling the handler their onClick would hold.
using System.Collections.Generic;
using Greyman;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes the engine loads by name: each build creates every object fresh, because
/// loading a scene destroys all objects before the build runs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sizes everything that is kept per level: the four locks, the manager's per-level arrays, the
    /// level orders and the level spots under each order place.
    /// </summary>
    public const int Levels = 5;

    public static void Register()
    {
        // The order of these calls gives the build indexes: LevelSelection is 0 and Envoirnment is
        // 1, which is what a load by index resolves to.
        Engine.AddScene("LevelSelection", LevelSelection);
        Engine.AddScene("Envoirnment", Envoirnment);
    }

    /// <summary>
    /// Local position, rotation and scale are reset after parenting, so a child sits at its
    /// parent's origin. An object made with active false starts hidden until a script turns it on.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = Vector3.zero;
        made.transform.localRotation = Quaternion.identity;
        made.transform.localScale = Vector3.one;
        made.SetActive(active);
        return made;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The tween starts disabled, so it does not play until a script enables it. A position tween
    /// is also placed at its from point: the age dialog, for example, starts at y -800 and slides
    /// to zero.
    /// </summary>
    static T Tween<T>(string name, Transform parent, Vector3 from, Vector3 to) where T : UITweener
    {
        var tween = Add<T>(name, parent);
        tween.enabled = false;
        if (tween is TweenPosition move)
        {
            move.from = from;
            move.to = to;
            move.transform.localPosition = from;
        }
        return tween;
    }

    /// <summary>
    /// The Image gives the button a graphic. Program reads interactable as the lock state, so a
    /// button made with false counts as a locked level.
    /// </summary>
    static Button Button(string name, Transform parent, bool interactable = true)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        button.interactable = interactable;
        return button;
    }

    public static void LevelSelection()
    {
        // Each scene makes its own Global, since the previous scene's objects are gone by the time
        // this build runs.
        Make("Global").AddComponent<Global>();
        var canvas = Make("Canvas").transform;
        var selection = Add<EnvoirnmentSelection>("LevelSelection");
        selection.gameObject.AddComponent<AudioSource>();
        selection.bgm = new AudioClip();
        selection.buttonClip = new AudioClip();
        selection.volOn = new Sprite();
        selection.volOff = new Sprite();
        selection.Volume = Button("Volume", canvas);
        // Level 1 is always open; the four locks sit on the buttons of levels 2 to 5.
        selection.locks = new GameObject[Levels - 1];
        // Only level 1 gets an interactable button and no lock. For level n above 1, the lock is a
        // child of that level's button and is stored at n - 2, so GetComponentInParent on the lock
        // finds the button.
        for (int level = 1; level <= Levels; level++)
        {
            var button = Button("Level " + level, canvas, level == 1);
            if (level > 1) selection.locks[level - 2] = Make("Lock", button.transform);
        }
        // An empty array, so there are no position tweens for the selection screen to play.
        selection.positionTweenObjects = new TweenPosition[0];
        // Play and Loading start hidden.
        selection.PlayBtn = Make("Play", canvas, false);
        selection.loading = Make("Loading", canvas, false);
        selection.lodingBar = Add<Image>("Bar", selection.loading.transform);
        // The loading bar starts empty.
        selection.lodingBar.fillAmount = 0;
        selection.WathBtn = Make("Watch Video To Unlock", canvas);
        // The inactive Info object holds both the age and gender dialogs, so neither shows until
        // it is turned on.
        var prompt = Make("Info", canvas, false).transform;
        selection.ageDlg = Tween<TweenPosition>("Age", prompt, new Vector3(0, -800, 0), Vector3.zero);
        selection.ageInp = Add<InputField>("Age Input", selection.ageDlg.transform);
        // The input field's new text is ignored; the handler is called on every change, as an
        // Inspector-wired event would be.
        selection.ageInp.onValueChanged.AddListener(text => selection.OnAgeValueChange());
        // The OK button starts hidden.
        selection.ageOKBtn = Make("OK", selection.ageDlg.transform, false);
        selection.genderDlg = Tween<TweenPosition>("Gender", prompt, new Vector3(0, -800, 0), Vector3.zero);
        selection.Male = Add<Toggle>("Male", selection.genderDlg.transform);
        selection.Female = Add<Toggle>("Female", selection.genderDlg.transform);
        selection.Other = Add<Toggle>("Other", selection.genderDlg.transform);
        // Each toggle calls its handler whenever its value changes, in either direction, and the
        // new state is not passed on.
        selection.Male.onValueChanged.AddListener(on => selection.OnSelectMale());
        selection.Female.onValueChanged.AddListener(on => selection.OnSelectFemale());
        selection.Other.onValueChanged.AddListener(on => selection.OnSelectOther());
        selection.genderOKBtn = Make("OK", selection.genderDlg.transform, false);
    }

    public static void Envoirnment()
    {
        Make("Global").AddComponent<Global>();
        var canvas = Make("Canvas").transform;
        var manager = Add<Manager>("Manager");
        manager.gameObject.AddComponent<AudioSource>();
        manager.GamePlayMusic = Add<AudioSource>("Music");
        manager.DirectionalLight = Make("Directional Light");
        // One clip object is shared by all four sound fields.
        manager.levelCompleteSound = manager.levelFailSound = manager.buttonClickSound = manager.customerBell = new AudioClip();
        manager.volOn = new Sprite();
        manager.volOff = new Sprite();
        manager.Volume = Button("Volume", canvas);
        // Per-level values are indexed from 0 for level 1, so level 3 reads 120, 60 and 2 from
        // these three arrays.
        manager.LevelTime = new[] { 60, 90, 120, 120, 150 };
        manager.LevelRewardedTime = new[] { 30, 45, 60, 60, 75 };
        manager.OrdersCountLevelwise = new[] { 1, 1, 2, 2, 2 };
        manager.levels = new GameObject[Levels];
        manager.LevelOns = new GameObject[Levels];
        // Both the manager objects and the level objects start inactive. Each level object gets a
        // LevelIndicatorManager with its 1-based level number and an empty target list.
        for (int i = 0; i < Levels; i++)
        {
            manager.levels[i] = Make("Level " + (i + 1) + " Manager", null, false);
            manager.LevelOns[i] = Make("Level " + (i + 1), null, false);
            var indicators = manager.LevelOns[i].AddComponent<LevelIndicatorManager>();
            indicators.levelNum = i + 1;
            indicators.targetStack = new List<Transform>();
        }
        manager.LevelWiseIndicators = new OffScreenIndicator[0];
        manager.offScnInd = Add<OffScreenIndicator>("Off Screen Indicator");
        manager.ObjectivePenal = Make("Objective Panel", canvas, false);
        // The objective panel's only child is this Text, so child 0 below is the same object, and
        // ObjectiveTextPrint sits beside the text it reads.
        Add<Text>("Objective", manager.ObjectivePenal.transform).text = "O";
        manager.ObjectivePenal.transform.GetChild(0).gameObject.AddComponent<ObjectiveTextPrint>();
        manager.PausePenal = Make("Pause Panel", canvas, false);
        manager.LevelCompletePenal = Make("Level Complete Panel", canvas, false);
        manager.nextLevelBtn = Make("Next Level", manager.LevelCompletePenal.transform);
        manager.LevelFailPenal = Make("Level Fail Panel", canvas, false);
        manager.RateUsPenal = Make("Rate Us Panel", canvas, false);
        manager.NotePanel = Make("Note Panel", canvas, false);
        manager.loading = Make("Loading", canvas, false);
        manager.ResumePanel = Make("Resume Panel", canvas, false);
        manager.resumeLoading = Add<Image>("Resume Loading", manager.ResumePanel.transform);
        // The two fields share a single empty array.
        manager.pauseVidBtns = manager.failVidBtns = new GameObject[0];
        manager.WaitMoreTimeDlg = Make("Wait More Time", canvas, false);
        // The offer slides up from y -600; its Countdown image is a child, so it moves with it.
        var offer = Tween<TweenPosition>("Offer", manager.WaitMoreTimeDlg.transform, new Vector3(0, -600, 0), Vector3.zero);
        manager.watchVideoCountDownCircle = Add<Image>("Countdown", offer.transform);
        // Tween always makes an active object, so the panel is turned off only after the tween has
        // been attached.
        manager.vidNotPanel = Tween<TweenPosition>("Video Not Available", canvas, new Vector3(0, 600, 0), Vector3.zero).gameObject;
        manager.vidNotPanel.SetActive(false);

        // The tutorial starts inactive with all its parts hidden. The two crosshairs are children
        // of the canvas, not of the tutorial, so they stay active while it is off.
        var tutorial = Add<Tutorial>("Tutorial", canvas, false);
        manager.Tutorial = tutorial.gameObject;
        tutorial.lCrossHair = Make("Left CrossHair", canvas).transform;
        tutorial.rCrossHair = Make("Right CrossHair", canvas).transform;
        tutorial.leftCircle = Add<Image>("Left Circle", tutorial.transform, false);
        tutorial.rightCircle = Add<Image>("Right Circle", tutorial.transform, false);
        // Both circles start with no fill.
        tutorial.leftCircle.fillAmount = tutorial.rightCircle.fillAmount = 0;
        tutorial.lArrow = Make("Left Arrow", tutorial.transform, false);
        tutorial.rArrow = Make("Right Arrow", tutorial.transform, false);
        // Program taps the tutorial whenever this Text object is active.
        tutorial.Text = Make("Text", tutorial.transform, false);
        tutorial.controlScreen = Make("Controls", canvas, false);

        // The timer is active from the start; Program reports its timeText each frame.
        var timer = Add<TimeController>("Timer", canvas);
        timer.timeText = Add<Text>("Time", timer.transform);
        timer.timeEndEffect = timer.gameObject.AddComponent<AudioSource>();
        timer.clockTween = Tween<TweenPosition>("Clock", timer.transform, new Vector3(0, 200, 0), Vector3.zero);
        // The scale tween sits on the time text itself and is disabled; when a script enables it,
        // it grows the text to 1.2.
        timer.timeEndingEffect = timer.timeText.gameObject.AddComponent<TweenScale>();
        timer.timeEndingEffect.enabled = false;
        timer.timeEndingEffect.to = new Vector3(1.2f, 1.2f, 1.2f);

        // The Dialogue's line goes to this Text; Program reports Dialogue.DLG.curDlg.
        var dialogue = Add<Dialogue>("Dialogue", canvas);
        dialogue.dlgTxt = Add<Text>("Line", dialogue.transform);
        var warning = Add<WarningText>("Warning", canvas);
        warning.text = Add<Text>("Toast", warning.transform);
        warning.tween = Tween<TweenPosition>("Slide", warning.transform, new Vector3(0, 300, 0), Vector3.zero);

        // The order menu starts inactive and is turned on when the menu is picked.
        var menuControl = Add<MenuControl>("Order Menu", canvas, false);
        menuControl.scrolbar = Add<Scrollbar>("Scrollbar", menuControl.transform);
        menuControl.check = new Sprite();
        menuControl.globalSource = menuControl.gameObject.AddComponent<AudioSource>();
        menuControl.OrderCheckClip = new AudioClip();
        manager.LevelOrders = new Order[Levels];
        // Each level's order has two items, with slider values 0 and 1. Each item has its own
        // check Image under the order menu, so there are ten Images in all.
        for (int i = 0; i < Levels; i++)
            manager.LevelOrders[i] = new Order { orderItems = new[]
            {
                new MenuInfo { sliderValue = 0, check = Add<Image>("Item", menuControl.transform) },
                new MenuInfo { sliderValue = 1, check = Add<Image>("Item", menuControl.transform) },
            } };
        // Picking up the menu marks the order spot and opens the order.
        var menu = Add<Pickable>("Menu");
        // Program invokes OnPicked on this Pickable to take the order, as a player pick would.
        manager.menu = menu.transform;
        menu.OnPicked = new UnityEvent();
        // The listeners run in the order they are added: MenuPicked runs first, then the order
        // menu is turned on.
        menu.OnPicked.AddListener(manager.MenuPicked);
        // ObjectOnOff is looked up only when the event fires, so adding it on the next line is in
        // time.
        menu.OnPicked.AddListener(() => menuControl.GetComponent<ObjectOnOff>().TurnOnOff(true));
        menuControl.gameObject.AddComponent<ObjectOnOff>();

        Make("Chopping Indicator Track").AddComponent<ChoppingIndicatorTrack>();
        var customers = Make("Customers");
        // All three CustomerOnOff components sit on the one Customers object. Each has three
        // groups, which makes nine tables named like "Table 1.2".
        for (int c = 0; c < 3; c++)
        {
            var customer = customers.AddComponent<CustomerOnOff>();
            customer.NumOfGroupsToOn = 2;
            customer.groups = new Group[3];
            for (int g = 0; g < 3; g++)
            {
                var table = Make("Table " + c + "." + g, customers.transform);
                // Each group holds a single customer, which starts hidden.
                var group = customer.groups[g] = new Group { Customers = new[] { Make("Customer", table.transform, false) } };
                // Child 0 is where the menu goes; child n is level n's order spot.
                group.orderPlace = Make("Order Place", table.transform, false);
                // This gives six children: the Menu Spot at index 0, which is active, and an
                // inactive spot for each level 1 to 5 at its own index.
                for (int spot = 0; spot <= Levels; spot++) Make(spot == 0 ? "Menu Spot" : "Level " + spot + " Spot", group.orderPlace.transform, spot == 0);
            }
        }
        // OrderPlacing is added only after every table and spot exists.
        customers.AddComponent<OrderPlacing>();
    }
}
