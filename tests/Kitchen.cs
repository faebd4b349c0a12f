/*
 * Builds the chef test scene in code and hands tests ready-made pieces. The constructor starts a
 * level, then adds the player, chef, camera, both hands and both crosshairs, wiring each into the
 * chef's fields. The factory methods add boxes under counter, unless a parent is given, with the
 * tag and collider each component under test expects. A test can therefore place burners, doors,
 * dishes, ovens and spots by position and get them back typed. Look and Tools end with an engine
 * step, so aiming and Start-time setup have run before the test checks anything.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>The chef's rig as a kitchen scene holds it, in the gameplay scene: the player with
/// its FirstPersonController and collider, the chef under it with its Animator and hand bones
/// (tagged PickingHand, on the held-items layer), the main camera, and a crosshair per hand.</summary>
class Kitchen
{
    public Manager manager;
    public FirstPersonController player;
    public ChefController chef;
    public Transform rightHand, leftHand;
    public CrossHair right, left;
    /// <summary>
    /// Default parent of every Item, so an item under counter lies in the world and an item under a
    /// hand is held.
    /// </summary>
    public Transform counter;

    /// <summary>
    /// The Default layer plus Camera1. Camera2, where the hands live, is left out so crosshair rays
    /// do not hit the hands or what they hold.
    /// </summary>
    public static int WorldLayers => (1 << 0) | (1 << LayerMask.NameToLayer("Camera1"));

    /// <summary>
    /// Order matters here: FridgeOpener must exist before CrossHair reads it, and the camera must
    /// be tagged before Tools asks for Camera.main.
    /// </summary>
    public Kitchen(int level = 1)
    {
        manager = Game.Play(level);
        player = Scenes.Add<FirstPersonController>("Player");
        player.tag = "Player";
        // The player's body spans y 0 to 2 on a 0.5 by 0.5 footprint, and triggers such as work
        // spots react to it.
        var body = player.gameObject.AddComponent<BoxCollider>();
        body.size = new Vector3(0.5f, 2, 0.5f);
        body.center = new Vector3(0, 1, 0);
        chef = Scenes.Add<ChefController>("Chef", player.transform);
        // ChefTests lowers this to 1 to make the body lean toward a far knob.
        chef.rightHandBentRange = chef.leftHandBentRange = 2;
        var animator = chef.gameObject.AddComponent<Animator>();
        chef.gameObject.AddComponent<FridgeOpener>();
        var camera = Scenes.Add<Camera>("Main Camera", chef.transform);
        camera.tag = "MainCamera";
        // Eye height is 1.6, so items placed at y 1.6 lie on the view line.
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        // Each hand's hold slots go straight into the chef's fields through out.
        rightHand = Hand("Right Hand", 0.3f, out chef.InhandObjects);
        leftHand = Hand("Left Hand", -0.3f, out chef.leftInhandObjects);
        // Binds the IK goals to the hand bones, so the positions the chef's IK sets can be read
        // from rightHand and leftHand.
        animator.SetIKBone(AvatarIKGoal.RightHand, rightHand);
        animator.SetIKBone(AvatarIKGoal.LeftHand, leftHand);
        right = CrossHair("Right CrossHair", false);
        left = CrossHair("Left CrossHair", true);
        counter = Scenes.Make("Counter").transform;
    }

    Transform Hand(string name, float side, out Transform[] holds)
    {
        var hand = Scenes.Make(name, chef.transform);
        hand.tag = "PickingHand";
        // Layer Camera2, which WorldLayers leaves out.
        hand.layer = LayerMask.NameToLayer("Camera2");
        hand.AddComponent<BoxCollider>().isTrigger = true;
        hand.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        hand.transform.localPosition = new Vector3(side, 1.2f, 0.3f);
        // Thirteen slots, all 0.1 ahead of the hand, so whichever slot a pick uses, the held item
        // lands at the same point.
        holds = new Transform[13];
        for (int i = 0; i < holds.Length; i++)
        {
            holds[i] = Scenes.Make("Hold " + i, hand.transform).transform;
            holds[i].localPosition = new Vector3(0, 0, 0.1f);
        }
        return hand.transform;
    }

    CrossHair CrossHair(string name, bool leftHand)
    {
        // The object is made with a RectTransform rather than through Scenes.
        var aim = new GameObject(name, typeof(RectTransform)).AddComponent<CrossHair>();
        aim.leftCrosshair = leftHand;
        // Both crosshairs get the same mask and the chef as controller, and only leftCrosshair
        // tells them apart.
        aim.HittingMask = WorldLayers;
        aim.controller = chef;
        aim.crossHair = aim.gameObject.AddComponent<Image>();
        aim.NormalClr = Color.white;
        aim.PickableClr = new Color(0, 1, 0, 1);
        aim.DropableClr = new Color(0, 0, 1, 1);
        // The pick, burner and fridge buttons start hidden, and aiming shows them. The pick button
        // gets an Image whose sprite swaps between PickSpr and DropSpr.
        aim.PickBtn = Scenes.Add<Button>("Pick", aim.transform, false);
        aim.PickBtn.gameObject.AddComponent<Image>();
        aim.PickSpr = new Sprite();
        aim.DropSpr = new Sprite();
        aim.BrnrBtn = Scenes.Make("Burner", aim.transform, false);
        aim.FridgeBtn = Scenes.Make("Fridge", aim.transform, false);
        aim.curAimmingObj = Scenes.Add<Text>("Aiming", aim.transform);
        aim.fridgeOpener = chef.GetComponent<FridgeOpener>();
        return aim;
    }

    /// <summary>
    /// Set only by Tools.
    /// </summary>
    public Choping chopping;
    public SauceControl saucing;
    public IngredientSpread spreading;

    /// <summary>The chef's tools, with the buttons and IK points the kitchen gives them.</summary>
    public Kitchen Tools()
    {
        chopping = chef.gameObject.AddComponent<Choping>();
        chopping.choppingBtn = Scenes.Make("Chop");
        chopping.endBtn = Scenes.Make("End Chopping");
        chopping.SliceBtn = Scenes.Make("Slice", null, false);
        chopping.OnChopControlsOff = new[] { Scenes.Make("Joystick") };
        chopping.leftCrossHair = left.gameObject;
        chopping.rightCrossHair = right.gameObject;
        chopping.EndActionBtnLevel1 = Scenes.Make("End Action");
        chopping.EndActionBtnLevel5 = Scenes.Make("End Action 5");
        chopping.leftHandPoint = Scenes.Make("Fruit Grip", chef.transform).transform;
        chopping.rightHandPoint = Scenes.Make("Knife Grip", chef.transform).transform;
        // The stroke tweens sit under the knife grip, disabled and 0.2 s long, for the chopping
        // code to start.
        chopping.slicePositionCont = Scenes.Add<TweenPosition>("Stroke", chopping.rightHandPoint);
        chopping.sliceRotationCont = chopping.slicePositionCont.gameObject.AddComponent<TweenRotation>();
        chopping.slicePositionCont.enabled = chopping.sliceRotationCont.enabled = false;
        chopping.slicePositionCont.duration = chopping.sliceRotationCont.duration = 0.2f;
        // Camera.main resolves through the MainCamera tag set in the constructor.
        chopping.Cameras = new[] { Camera.main.transform, Scenes.Make("UI Camera", chef.transform).transform };
        saucing = chef.gameObject.AddComponent<SauceControl>();
        saucing.LeftIkPos = Scenes.Make("Left Pour", chef.transform).transform;
        saucing.RightIkPos = Scenes.Make("Right Pour", chef.transform).transform;
        spreading = chef.gameObject.AddComponent<IngredientSpread>();
        spreading.LeftIkPos = Scenes.Add<Animator>("Left Spread", chef.transform).transform;
        spreading.RightIkPos = Scenes.Add<Animator>("Right Spread", chef.transform).transform;
        // The spread points' Animators are added but left disabled.
        spreading.LeftIkPos.GetComponent<Animator>().enabled = spreading.RightIkPos.GetComponent<Animator>().enabled = false;
        // One step lets the tools' Start run with these fields set. Returning the kitchen lets new
        // Kitchen().Tools() chain.
        Engine.Step();
        return this;
    }

    /// <summary>An item left in a hand, as a finished pick leaves it.</summary>
    public T Held<T>(string name, bool leftHand) where T : Component
    {
        // Placed near the hands but left under counter. Only curPicked or leftCurPicked is set,
        // not the hand-occupied flags.
        var item = Item<Pickable>(name, new Vector3(0, 1.2f, 0.4f));
        if (leftHand) chef.leftCurPicked = item;
        else chef.curPicked = item;
        return item.GetComponent<T>() ?? item.gameObject.AddComponent<T>();
    }

    /// <summary>A box in the world at a position, with a tag, under a parent.</summary>
    public T Item<T>(string name, Vector3 position, string tag = "Pickable", float size = 0.2f, Transform parent = null) where T : Component
    {
        // BoxCollider is added first, so Item<BoxCollider> returns that collider and any other T
        // is added beside it.
        var item = Scenes.Add<BoxCollider>(name, parent ?? counter);
        item.size = new Vector3(size, size, size);
        item.tag = tag;
        // Set after parenting, so the position is in world space whatever the parent.
        item.transform.position = position;
        return item.GetComponent<T>() ?? item.gameObject.AddComponent<T>();
    }

    /// <summary>A dish taking the ingredients of its recipe, each with a hint and guidance.</summary>
    public Dish Dish(string name, Vector3 position, params string[] recipe)
    {
        // A 0.5 trigger box tagged Dish, in which only the first ingredient's hint starts active.
        var dish = Item<Dish>(name, position, "Dish", 0.5f);
        dish.GetComponent<BoxCollider>().isTrigger = true;
        dish.chef = chef;
        dish.Recipee = new RequiredIngredients[recipe.Length];
        for (int i = 0; i < recipe.Length; i++)
            dish.Recipee[i] = new RequiredIngredients
            {
                RecipeIng = recipe[i],
                Guidence = "Add " + recipe[i],
                Hint = Scenes.Make(recipe[i] + " Hint", dish.transform, i == 0),
                OnIngredientAdd = new UnityEvent(),
            };
        return dish;
    }

    /// <summary>An ingredient dropped from above into a dish.</summary>
    public Ingredient Drop(string name, Dish into, bool enabled = true)
    {
        // Starts 1 above the dish centre, falling at 4. Passing enabled false leaves the
        // Ingredient component off.
        var ingredient = Item<Ingredient>(name, into.transform.position + new Vector3(0, 1, 0));
        ingredient.name = name;
        ingredient.enabled = enabled;
        ingredient.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, -4, 0);
        return ingredient;
    }

    /// <summary>An oven with its trigger, sound and heat effect.</summary>
    public Oven Oven(int index)
    {
        // A 1-wide box at (5,1,0), off the player's view line, with its own collider as the oven
        // trigger.
        var oven = Item<Oven>("Oven", new Vector3(5, 1, 0), "Untagged", 1);
        oven.ind = index;
        oven.ovenTrigger = oven.GetComponent<BoxCollider>();
        oven.ovenTrigger.isTrigger = true;
        oven.BakingObject = new System.Collections.Generic.List<BakeObject>();
        oven.OvenAudioSource = oven.gameObject.AddComponent<AudioSource>();
        oven.particles = Scenes.Make("Heat", null, false);
        return oven;
    }

    /// <summary>A work spot with its two buttons and particles.</summary>
    public PlaceNHold Spot(string name, Vector3 position, bool active)
    {
        // The active state is set last, after the buttons and particles, so a hidden spot can be
        // made before it is shown.
        var spot = Item<PlaceNHold>(name, position, "Untagged", 1);
        spot.GetComponent<BoxCollider>().isTrigger = true;
        spot.AlternateBtns = new[] { Scenes.Make("Start", null, false), Scenes.Make("End", null, false) };
        spot.particles = Scenes.Make("Particles");
        spot.gameObject.SetActive(active);
        return spot;
    }

    /// <summary>The one target the indicators point at.</summary>
    public Transform Indicated => System.Linq.Enumerable.Single(manager.offScnInd.indicators).target;

    /// <summary>Turns the player to look along a yaw, as the player would.</summary>
    public void Look(float yaw)
    {
        // Yaw 0 looks along +z, 90 along +x, 180 along -z and -90 along -x. The step refreshes
        // what the crosshairs aim at.
        player.SetRotation(Quaternion.Euler(0, yaw, 0));
        Engine.Step();
    }

    public static UnityEvent Counting(out int[] count)
    {
        // A lambda cannot capture an out parameter, so the counter is a one-element array held in
        // a local that the lambda can capture. The test reads count[0].
        var calls = count = new int[1];
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => calls[0]++);
        return unityEvent;
    }
}
