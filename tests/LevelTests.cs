/*
 * Drives the level managers for levels 2 to 5 through their scripted steps. Each test creates a
 * Kitchen at that level and attaches the level's manager under the level object, wiring by hand
 * every reference the manager reads. It then waits past the 3.1-second start and calls
 * SpawnInvoke. The steps are then played one by one, checking after each the dialogue line and the
 * target of the off-screen indicator. Indicators drives LevelIndicatorManager and the components
 * that feed it directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Current dialogue line, checked after every level step.
    /// </summary>
    static string Line => Dialogue.DLG.curDlg;

    [Fact]
    public void LevelTwoPizza()
    {
        var kitchen = new Kitchen(2).Tools();
        var chef = kitchen.chef;
        var flow = Scenes.Add<Level2Manager>("Pizza Flow", kitchen.manager.levels[1].transform);
        flow.chef = chef;
        flow.thisLvlDish = kitchen.Dish("Dough Tray", new Vector3(3, 1, 0), "Dough");
        flow.levelStartIndicator = Scenes.Make("Dough Stand").transform;
        // Builds a left-hand sauce bottle with a large quantity and returns its Pickable, handing
        // the sauce-on-dough transform to the manager field through spread.
        Pickable Bottle(string name, out Transform spread)
        {
            var sauce = kitchen.Held<Sauce>(name, true);
            sauce.Quantity = 10;
            sauce.EjectionSpeed = sauce.viscosity = 1;
            sauce.StreamParticles = Scenes.Make(name + " Stream");
            spread = sauce.SauceObject = Scenes.Make(name + " On Dough").transform;
            spread.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            return sauce.GetComponent<Pickable>();
        }
        var orange = Bottle("Pizza Sauce", out flow.pizaSauce);
        var red = Bottle("Ketchup", out flow.ketchUp);
        flow.pizaSauceBottle = orange.transform;
        flow.ketchUpBottle = red.transform;
        // Builds a right-hand spreadable topping that drops a piece every 0.5 seconds from a
        // template kept at y = -50.
        IngredientToSpread Topping(string name)
        {
            var topping = kitchen.Held<IngredientToSpread>(name, false);
            topping.obj = kitchen.Item<Rigidbody>(name + " Piece", new Vector3(0, -50, 0)).gameObject;
            topping.delay = 0.5f;
            return topping;
        }
        flow.chicken = Topping("Chicken");
        flow.onion = Topping("Onion");
        flow.chickenIng = flow.chicken.transform;
        flow.onionIng = flow.onion.transform;
        // Creating the bottles and toppings filled the chef's hands, so both are cleared and the
        // test assigns the held item for each step itself.
        chef.curPicked = chef.leftCurPicked = null;
        flow.saucingPositionParticles = kitchen.Spot("Saucing Spot", new Vector3(0, 0, -5), true);
        flow.spreadingPositionParticles = kitchen.Spot("Spreading Spot", Vector3.zero, false);
        flow.SaucingBtnEndAction = Scenes.Add<Animator>("End Saucing");
        flow.IngBtnEndAction = Scenes.Add<Animator>("End Spreading");
        // Both end-button animators start disabled so the test can see the manager turn each one
        // on when its stage is finished.
        flow.SaucingBtnEndAction.enabled = flow.IngBtnEndAction.enabled = false;
        // The pizza starts disabled with every box collider off; the manager must enable all of
        // them once every topping is added.
        var pizza = kitchen.Item<Pickable>("Pizza", new Vector3(3, 1, 3));
        pizza.gameObject.AddComponent<BoxCollider>();
        foreach (var box in pizza.GetComponents<BoxCollider>()) box.enabled = false;
        pizza.enabled = false;
        flow.OrgPizza = pizza.gameObject;
        flow.BakedPizza = Scenes.Make("Baked Pizza", null, false);
        // The oven door uses the "Fridge" tag and is opened and closed through the right-hand
        // fridge button.
        var door = flow.ovenDoor = kitchen.Item<OpenningObject>("Oven Door", new Vector3(0, 1.6f, 1), "Fridge", 0.4f);
        door.Info = new OpenningObjectInfo { IKPos = door.transform, ClosingIkPos = door.transform };
        flow.pizaBakingPlace = Scenes.Make("Baking Place").transform;
        flow.OvenDoorIkPos = Scenes.Make("Door Handle").transform;
        var oven = kitchen.Oven(1);
        // After the 3.1-second start and SpawnInvoke, the indicator points at the dough stand.
        Engine.Run(3.1f);
        kitchen.manager.SpawnInvoke();
        Engine.Step();
        Assert.Same(flow.levelStartIndicator, kitchen.Indicated);

        // Dropping the dough on the tray moves the level to the pizza sauce step and points at the
        // orange bottle.
        kitchen.Drop("Dough", flow.thisLvlDish);
        Engine.Run(0.5f);
        Assert.Equal("Pick Up Orange Pizza Sauce Bottle & Put Pizza Sauce On Dough", Line);
        Assert.Same(orange.transform, kitchen.Indicated);
        // Holding the bottle that is being asked for clears the off-screen indicators.
        chef.leftCurPicked = orange;
        Engine.Step();
        Assert.Empty(kitchen.manager.offScnInd.indicators);
        // Pouring the pizza sauce advances to the ketchup step within 5 seconds and points at the
        // red bottle.
        kitchen.saucing.SuacingCall();
        Game.Until(() => Line == "Pick Up Red Ketch Up Bottle & Add Ketch Up In Pizza", 5);
        Assert.Same(red.transform, kitchen.Indicated);
        kitchen.saucing.EndSaucing();
        Engine.Run(0.3f);
        chef.leftCurPicked = red;
        kitchen.saucing.SuacingCall();
        // After the ketchup the saucing spot is completed and its end-button animator enabled.
        // Leaving saucing moves almost at once (0.1 seconds) to the chicken step, with the player
        // counted inside the spreading spot.
        Game.Until(() => Line == "Pizza Saucing Done. Leave Saucing Position", 5);
        Assert.True(flow.saucingPositionParticles.TaskCompleted && flow.SaucingBtnEndAction.enabled);
        kitchen.saucing.EndSaucing();
        Game.Until(() => Line == "Pick Up Chicken Pieces & Add In Pizza", 0.1f);
        Assert.True(flow.spreadingPositionParticles.plyrIn);
        Assert.Same(flow.chickenIng, kitchen.Indicated);

        chef.curPicked = flow.chicken.GetComponent<Pickable>();
        kitchen.spreading.SpreadIngredients();
        // Chicken then onion: each spreading start advances the line. After the onion the pizza
        // and all its colliders are enabled, the end-button animator runs, and the pizza is
        // indicated.
        Game.Until(() => Line == "Pick Up Onion & Add In Pizza", 2);
        kitchen.spreading.EndSpreading();
        Engine.Run(0.3f);
        chef.curPicked = flow.onion.GetComponent<Pickable>();
        kitchen.spreading.SpreadIngredients();
        Game.Until(() => Line == "All Ingredients Are Added. Now Pick Up Pizza Pan & Put It For Baking.", 3);
        Assert.True(pizza.enabled && pizza.GetComponents<BoxCollider>().All(b => b.enabled) && flow.IngBtnEndAction.enabled);
        Assert.Same(pizza.transform, kitchen.Indicated);

        // Opening the oven door points at the baking place; PutToBake then points at the door
        // handle, and closing the door clears the indicators.
        kitchen.Look(0);
        kitchen.right.FridgeBtnCall();
        Game.Until(() => door.Info.FridgeOpened, 1.1f);
        Engine.Step();
        Assert.Same(flow.pizaBakingPlace, kitchen.Indicated);
        pizza.transform.position = oven.transform.position;
        flow.PutToBake();
        Engine.Step();
        Assert.Same(flow.OvenDoorIkPos, kitchen.Indicated);
        Engine.Run(2);
        kitchen.right.FridgeBtnCall();
        Game.Until(() => !door.Info.FridgeOpened, 1.1f);
        Engine.Step();
        Assert.Empty(kitchen.manager.offScnInd.indicators);
        // Within 15.1 seconds of baking, the raw pizza is hidden and the baked one shown and
        // indicated. The serve line appears and order place child 2 is activated.
        oven.StartBaking();
        Game.Until(() => flow.BakedPizza.activeSelf, 15.1f);
        Assert.False(pizza.gameObject.activeSelf);
        Assert.Equal("Pizza Is Baked. Serve The Pizza To Customers.", Line);
        Assert.Same(flow.BakedPizza.transform, kitchen.Indicated);
        Assert.True(kitchen.manager.OrderPlace.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void LevelFourSandwiches()
    {
        var kitchen = new Kitchen(4);
        var flow = Scenes.Add<Level4Manager>("Sandwich Flow", kitchen.manager.levels[3].transform);
        flow.SaladPlateStands = Scenes.Make("Plate Stands").transform;
        // Two dish sets, each a lettuce plate plus two bread sandwiches, laid out 2 units apart on
        // x.
        flow.dishes = Enumerable.Range(0, 2).Select(i => new RecipeInfo
        {
            Plat = kitchen.Dish("Plate " + i, new Vector3(3 + 2 * i, 1, 0), "Lettuce"),
            Sandwich1 = kitchen.Dish("Sandwich " + i, new Vector3(3 + 2 * i, 1, 2), "Bread"),
            Sandwich2 = kitchen.Dish("Sandwich " + i, new Vector3(3 + 2 * i, 1, 4), "Bread"),
            sandwich1Hint = Scenes.Make("Hint", null, false),
            sandwich2Hint = Scenes.Make("Hint", null, false),
        }).ToArray();
        Engine.Run(3.1f);
        // Two placeholders under order place child 4; once the plates are picked, the indicators
        // must move to them.
        var spot = kitchen.manager.OrderPlace.transform.GetChild(4);
        Scenes.Make("Place 1", spot);
        Scenes.Make("Place 2", spot);
        kitchen.manager.SpawnInvoke();
        Engine.Step();
        Assert.Same(flow.SaladPlateStands, kitchen.Indicated);

        var first = flow.dishes[0];
        // Bread on the first sandwich leaves its hint hidden. Lettuce on the plate turns the
        // plate's collider off and shows both sandwich hints.
        kitchen.Drop("Bread", first.Sandwich1);
        Engine.Run(0.5f);
        Assert.False(first.sandwich1Hint.activeSelf);
        kitchen.Drop("Lettuce", first.Plat);
        Engine.Run(0.5f);
        Assert.False(first.Plat.GetComponent<Collider>().enabled);
        Assert.True(first.sandwich1Hint.activeSelf && first.sandwich2Hint.activeSelf);
        kitchen.Drop("Lettuce", flow.dishes[1].Plat);
        kitchen.Drop("Bread", flow.dishes[1].Sandwich1);
        foreach (var dish in flow.dishes) kitchen.Drop("Bread", dish.Sandwich2);
        Engine.Run(0.5f);
        // Every dish is completed, but the plate only becomes pickable later, within 5 seconds,
        // with the Pickable tag and two box colliders.
        Assert.True(flow.dishes.All(d => d.dishCompleted));
        Assert.Null(first.Plat.GetComponent<Pickable>());

        Game.Until(() => first.Plat.GetComponent<Pickable>() != null, 5);
        Assert.Equal("Pickable", first.Plat.tag);
        Assert.Equal(2, first.Plat.GetComponents<BoxCollider>().Length);
        Assert.True(spot.gameObject.activeSelf);
        var indicators = kitchen.manager.offScnInd.indicators;
        // Indicator entries are (target, index) pairs: both plates at first, then each replaced by
        // its placeholder in the same slot as it is picked.
        Assert.Equal(new[] { (first.Plat.transform, 0), (flow.dishes[1].Plat.transform, 1) }, indicators);
        first.Plat.GetComponent<Pickable>().OnPicked.Invoke();
        flow.dishes[1].Plat.GetComponent<Pickable>().OnPicked.Invoke();
        Assert.Equal(new[] { (spot.GetChild(0), 0), (spot.GetChild(1), 1) }, indicators);
    }

    [Fact]
    public void SaladLevel()
    {
        var kitchen = new Kitchen(3);
        var flow = Scenes.Add<SaladLevelManager>("Salad Flow", kitchen.manager.levels[2].transform);
        flow.SaladPlateStands = Scenes.Make("Plate Stands").transform;
        // HoldIndex is passed on to the dish's Pickable as holdChildIndex, which is 3 here.
        flow.thisLevelDishes = Enumerable.Range(0, 2).Select(i => new DishesInfo
        {
            Dish = kitchen.Dish("Salad " + i, new Vector3(3 + 2 * i, 1, 0), "Lettuce"),
            dishHint = Scenes.Make("Hint", null, false),
            HoldIndex = 3,
        }).ToArray();
        var dishes = flow.thisLevelDishes.Select(d => d.Dish).ToArray();
        Engine.Run(3.1f);
        kitchen.manager.SpawnInvoke();
        Engine.Step();
        Assert.Same(flow.SaladPlateStands, kitchen.Indicated);
        // Only the first salad is made pickable at the start; picking it shows the second salad's
        // hint.
        var first = dishes[0].GetComponent<Pickable>();
        Assert.Equal(3, first.holdChildIndex);
        Assert.Equal("Pickable", dishes[0].tag);
        Assert.Null(dishes[1].GetComponent<Pickable>());
        first.OnPicked.Invoke();
        Assert.True(flow.thisLevelDishes[1].dishHint.activeSelf);

        // Filling the first salad makes the second pickable. Order place child 3 stays inactive
        // until both salads are filled, then both are indicated in slots 0 and 1.
        kitchen.Drop("Lettuce", dishes[0]);
        Engine.Run(0.5f);
        Assert.NotNull(dishes[1].GetComponent<Pickable>());
        Assert.False(kitchen.manager.OrderPlace.transform.GetChild(3).gameObject.activeSelf);
        kitchen.Drop("Lettuce", dishes[1]);
        Engine.Run(0.5f);
        Assert.True(kitchen.manager.OrderPlace.transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal(new[] { (dishes[0].transform, 0), (dishes[1].transform, 1) }, kitchen.manager.offScnInd.indicators);
    }

    [Fact]
    public void Indicators()
    {
        var kitchen = new Kitchen(5);
        var indicators = kitchen.manager.offScnInd.indicators;
        var levelIndicators = LevelIndicatorManager.lvlIndMgr;
        Transform Mark(string name) => Scenes.Make(name).transform;
        Engine.Run(3.1f);
        // Picking the menu sets an indicator target; adding through the first level's indicator
        // manager must leave that target in place.
        kitchen.manager.MenuPicked();
        var menuSpot = kitchen.Indicated;
        kitchen.manager.LevelOns[0].GetComponent<LevelIndicatorManager>().AddZeroReplacingIndicator(Mark("Elsewhere"));
        Assert.Same(menuSpot, kitchen.Indicated);
        // AddToList followed by UpdateIndicator makes the stove the current target.
        var stove = Mark("Stove");
        levelIndicators.AddToList(stove);
        levelIndicators.UpdateIndicator();
        Assert.Same(stove, kitchen.Indicated);
        var board = Mark("Board");
        // Two AddOneReplacingIndicator calls both use slot 1, so the board replaces the sink and
        // the stove keeps slot 0.
        levelIndicators.AddOneReplacingIndicator(Mark("Sink"));
        levelIndicators.AddOneReplacingIndicator(board);
        Assert.Equal(new[] { (stove, 0), (board, 1) }, indicators);

        // The chopping tracker points first at the chopped pieces. Once they are picked it points
        // at the dish and curChopped is cleared; picking the board then points at its adjusting
        // point.
        var track = ChoppingIndicatorTrack.track;
        track.curDish = kitchen.Dish("Bowl", new Vector3(0, -20, 0), "Tomato");
        track.choppingBoard = kitchen.Item<Pickable>("Chopping Board", new Vector3(0, -30, 0));
        track.choppingBoardAdjustingPoint = Mark("Board Place");
        track.OrderPlacement = Mark("Order Spot");
        track.ChoppingElementCheck();
        track.ChoppingBoardCall();
        Engine.Step();
        var pieces = kitchen.Item<Pickable>("Chopped Tomato", new Vector3(0, -40, 0));
        track.curChopped = pieces;
        Engine.Step();
        Assert.Same(pieces.transform, kitchen.Indicated);
        pieces.Picked = true;
        Engine.Step();
        Assert.Same(track.curDish.transform, kitchen.Indicated);
        Assert.Null(track.curChopped);
        track.choppingBoard.Picked = true;
        Engine.Step();
        Assert.Same(track.choppingBoardAdjustingPoint, kitchen.Indicated);
        // After the final dish is picked and StartOnFinalDishPickable runs, the order spot is
        // indicated within 1.1 seconds.
        track.curDish.gameObject.AddComponent<Pickable>().Picked = true;
        track.StartOnFinalDishPickable();
        Engine.Run(1.1f);
        Assert.Same(track.OrderPlacement, kitchen.Indicated);

        // ManualPlateStandIndicatorOn adds its second stand in slot 2 and Testing adds its parent
        // in slot ind (1); the list keeps insertion order, not slot order.
        var stands = Scenes.Add<ManualPlateStandIndicatorOn>("Stands");
        stands.levelIndMgr = levelIndicators;
        stands.target1Ind = Mark("Stand 1");
        stands.target2Ind = Mark("Stand 2");
        var testing = Scenes.Add<Testing>("Testing");
        testing.ind = 1;
        testing.parent = Mark("Shelf");
        Engine.Step();
        Assert.Equal(new[] { (track.OrderPlacement, 0), (stands.target2Ind, 2), (testing.parent, 1) }, indicators);

        // Level5PlatePickCheck leaves the indicators in place while a cup is held and clears them
        // once a Plate-tagged item is held.
        var check = Scenes.Add<Level5PlatePickCheck>("Plate Check");
        check.chef = kitchen.chef;
        Engine.Step();
        kitchen.Held<Pickable>("Cup", true);
        Engine.Step();
        Assert.NotEmpty(indicators);
        kitchen.Held<Pickable>("Plate", false).tag = "Plate";
        Engine.Step();
        Assert.Empty(indicators);
    }
}
