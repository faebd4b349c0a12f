/*
 * Exercises the kitchen actions in a simulated scene: chopping, pouring sauce, spreading toppings,
 * assembling a recipe on a dish and baking in an oven. Each test builds a fresh Kitchen and wires
 * by hand the fields each component reads. It calls the player-facing entry points, then advances
 * simulated time with Engine.Run, Engine.Step or Game.Until before asserting. Warnings are read
 * from the shared WarningText instance and dialogue from Dialogue.DLG, so the checks depend on the
 * order in which calls produce messages.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class KitchenTests
{
    /// <summary>
    /// Current toast text; Chop samples it repeatedly while waiting for each expected warning in
    /// turn, so a single read right after a call is not relied on.
    /// </summary>
    static string Toast => WarningText.warning.text.text;

    [Fact]
    public void Chop()
    {
        // Four attempts that must all fail, in this order: empty left hand, a non-choppable spoon
        // in the left hand, a carrot with nothing in the right hand, and a carrot with a fork
        // instead of a knife.
        var kitchen = new Kitchen().Tools();
        var chopping = kitchen.chopping;
        chopping.StartChopingCall();
        kitchen.Held<Pickable>("Spoon", true);
        chopping.StartChopingCall();
        var fruit = kitchen.Held<FruitInfo>("Carrot", true);
        chopping.StartChopingCall();
        kitchen.Held<Pickable>("Fork", false);
        chopping.StartChopingCall();
        // Each warning must appear within 3.1 seconds of the previous one, in the same order as
        // the failed attempts above.
        foreach (var warning in new[] { "Pick Up Something In Your Left Hand To Chop", "You Have No Choppable Object In Your Left Hand",
            "Pick Up Knife In Your Right Hand To Chop", "You Do Not Have Knife In Your Right Hand" })
            Game.Until(() => Toast == warning, 3.1f);
        // None of the failed attempts may enter chopping mode.
        Assert.False(chopping.chopping);

        // With sliceZScale 0.25 the test expects three slices, leaving the carrot at a z scale of
        // 0.25 from its starting 1.
        fruit.sliceZScale = 0.25f;
        fruit.ingredientName = "Carrot Pieces";
        fruit.transform.position = new Vector3(-0.9f, 1.6f, 0);
        // The slice template sits below the scene at y = -50; each slice instantiates it, and the
        // loop counts the copies by the name "Slice(Clone)".
        fruit.Slice = kitchen.Item<Rigidbody>("Slice", new Vector3(0, -50, 0), "Untagged", 0.1f).gameObject;
        fruit.sliceTrans = fruit.myKnifeIkPoint = fruit.transform;
        fruit.ChoppedObjectInPlayerLeftHand = fruit.ChoppedObjectInPlayerRightHand = Scenes.Make("Pieces In Hand", null, false);
        kitchen.Held<Knife>("Knife", false);
        chopping.StartChopingCall();
        // After 0.6 seconds chopping mode is on: slice and end buttons are shown, while the chop
        // button and the left-hand pick control are hidden.
        Engine.Run(0.6f);
        Assert.True(chopping.chopping);
        Assert.True(chopping.SliceBtn.activeSelf && chopping.endBtn.activeSelf);
        Assert.False(chopping.choppingBtn.activeSelf || kitchen.left.gameObject.activeSelf);
        Assert.Equal(3, fruit.NumOfSlices);

        for (int slice = 1; slice <= 3; slice++)
        {
            // Slice hides its own button straight away; 0.5 seconds later the slice should be
            // finished.
            chopping.Slice();
            Assert.False(chopping.SliceBtn.activeSelf);
            Engine.Run(0.5f);
            // After slice n the z scale is 1 - 0.25 n, so 0.75, 0.5, then 0.25, checked to three
            // decimals.
            Assert.Equal(1 - 0.25f * slice, fruit.transform.localScale.z, 3);
            Assert.Equal(slice, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Slice(Clone)"));
        }
        // The third slice ends chopping without EndChopping being called: camera hold released,
        // buttons restored and the left hand emptied.
        Assert.False(chopping.chopping || kitchen.player.holdCameraPosition);
        Assert.True(chopping.choppingBtn.activeSelf && kitchen.left.gameObject.activeSelf);
        Assert.Null(kitchen.chef.leftCurPicked);
        // The carrot is reparented under the new pieces object, which within 1.6 seconds becomes a
        // Pickable-tagged ingredient named after ingredientName.
        var pieces = fruit.ChoppedPieces;
        Assert.Same(pieces.transform, fruit.transform.parent);
        Game.Until(() => kitchen.left.PickBtn.gameObject.activeSelf, 1.6f);
        Assert.Equal("Pickable", pieces.tag);
        Assert.NotNull(pieces.GetComponent<Pickable>());
        Assert.Equal("Carrot Pieces", pieces.GetComponent<Ingredient>().name);
        Assert.Equal("Place Chopped Carrot In Plate", Dialogue.DLG.curDlg);
        Assert.Same(pieces.GetComponent<Pickable>(), ChoppingIndicatorTrack.track.curChopped);
        // Picking the pieces with the left pick button must move them under the left hand within 3
        // seconds.
        kitchen.left.LeftPickBtnCall();
        Game.Until(() => kitchen.chef.leftHandOccupied, 3);
        Assert.Same(kitchen.leftHand, pieces.transform.parent);
    }

    [Fact]
    public void PourSauce()
    {
        var kitchen = new Kitchen().Tools();
        // With no bottle held, one step is enough for the warning to show.
        kitchen.saucing.SuacingCall();
        Engine.Step();
        Assert.Equal("Pick Up A Sauce Bottle First", Toast);

        var sauce = kitchen.Held<Sauce>("Ketchup", true);
        sauce.Quantity = 0.5f;
        sauce.EjectionSpeed = 0.5f;
        sauce.viscosity = 1;
        sauce.StreamParticles = Scenes.Make("Stream", null, false);
        sauce.SauceObject = Scenes.Make("Ketchup On Dough").transform;
        sauce.SauceObject.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        kitchen.saucing.SuacingCall();
        // Pouring starts late: after 2 seconds the left IK target is already set but Pouring is
        // still false, and it must turn true within the next 2 seconds.
        Engine.Run(2);
        Assert.False(sauce.Pouring);
        Assert.Same(kitchen.saucing.LeftIkPos, kitchen.chef.leftStickTarget);
        Game.Until(() => sauce.Pouring, 2);
        Assert.True(sauce.StreamParticles.activeSelf);
        Engine.Run(0.5f);
        // The sauce on the dough grows from its 0.1 scale while pouring.
        var poured = sauce.SauceObject.localScale;
        Assert.True(poured.z > 0.15f && poured.x > 0.1f);
        // EndSaucing stops the stream and frees the left hand's IK target at once, and the
        // quantity must not drop any further afterwards.
        kitchen.saucing.EndSaucing();
        Assert.False(sauce.Pouring || sauce.StreamParticles.activeSelf);
        Assert.Null(kitchen.chef.leftStickTarget);
        float left = sauce.Quantity;
        Engine.Run(0.5f);
        Assert.Equal(left, sauce.Quantity);

        // Starting again pours out what remains; within 6 seconds the empty-bottle warning shows,
        // pouring stops on its own and less than 0.01 is left.
        kitchen.saucing.SuacingCall();
        Game.Until(() => Toast == "Bottle Is Empty", 6);
        Assert.False(sauce.Pouring || sauce.StreamParticles.activeSelf);
        Assert.True(sauce.Quantity < 0.01f);
    }

    [Fact]
    public void SpreadAnIngredient()
    {
        var kitchen = new Kitchen().Tools();
        // Spreading with nothing held only warns, visible after one step.
        kitchen.spreading.SpreadIngredients();
        Engine.Step();
        Assert.Equal("Pick Up Any Ingredient First.", Toast);

        // The chicken sits in front of the chef so that Look(0) and the right pick button pick it
        // up.
        var chicken = kitchen.Item<IngredientToSpread>("Chicken", new Vector3(0, 1.6f, 0.9f));
        chicken.gameObject.AddComponent<Pickable>();
        chicken.obj = kitchen.Item<Rigidbody>("Chicken Piece", new Vector3(0, -50, 0)).gameObject;
        // A delay of 1 gives one drop per second: the first drop lands when spreadedOnce turns
        // true and the second after another 1.1 seconds.
        chicken.delay = 1;
        // Counts the spawned pieces by their clone name.
        int Drops() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Chicken Piece(Clone)");
        kitchen.Look(0);
        kitchen.right.PickBtnCall();
        Game.Until(() => kitchen.chef.rightHandOccupied, 2);
        kitchen.spreading.SpreadIngredients();
        Game.Until(() => chicken.spreadedOnce, 3);
        Assert.Equal(1, Drops());
        Assert.True(kitchen.spreading.RightIkPos.GetComponent<Animator>().enabled);
        Engine.Run(1.1f);
        Assert.Equal(2, Drops());
        // EndSpreading stops the hand animator and clears the right IK target, and no pieces drop
        // during the next 2 seconds.
        kitchen.spreading.EndSpreading();
        Assert.False(kitchen.spreading.RightIkPos.GetComponent<Animator>().enabled);
        Assert.Null(kitchen.chef.rightStickTarget);
        Engine.Run(2);
        Assert.Equal(2, Drops());

        // A fresh start drops its first piece within 2 seconds (3 in all); ending and starting
        // again gives two more within 2.2 seconds (5 in all).
        kitchen.spreading.SpreadIngredients();
        Game.Until(() => Drops() == 3, 2);
        kitchen.spreading.EndSpreading();
        kitchen.spreading.SpreadIngredients();
        Engine.Run(2.2f);
        Assert.Equal(5, Drops());
    }

    [Fact]
    public void BuildADish()
    {
        var kitchen = new Kitchen();
        // The recipe must be filled in order: Bread, then Cheese, then Tomato.
        var dish = kitchen.Dish("Plate", new Vector3(3, 1, 0), "Bread", "Cheese", "Tomato");
        dish.indicatorOn = true;
        // Counts OnIngredientAdd calls across every recipe step.
        var added = new int[1];
        foreach (var step in dish.Recipee) step.OnIngredientAdd.AddListener(() => added[0]++);
        Engine.Run(0.1f);
        Assert.Equal("Add Bread", Dialogue.DLG.curDlg);

        // Cheese out of order and a disabled bread are both rejected, so the count stays 0.
        kitchen.Drop("Cheese", dish);
        kitchen.Drop("Bread", dish, enabled: false);
        Engine.Run(0.5f);
        Assert.Equal(0, dish.curNumIng);
        // An accepted ingredient snaps to its step's hint position and loses its Rigidbody. The
        // step's hint is hidden and the next one shown and tagged Dropable, and the dialogue moves
        // on.
        var bread = kitchen.Drop("Bread", dish);
        Engine.Run(0.5f);
        Assert.Equal(1, dish.curNumIng);
        Assert.Equal(dish.Recipee[0].Hint.transform.position, bread.transform.position);
        Assert.Null(bread.GetComponent<Rigidbody>());
        Assert.False(dish.Recipee[0].Hint.activeSelf);
        Assert.True(dish.Recipee[1].Hint.activeSelf);
        Assert.Equal("Dropable", dish.Recipee[1].Hint.tag);
        Assert.Equal("Add Cheese", Dialogue.DLG.curDlg);
        Assert.Equal(1, added[0]);

        // While the chef holds a Pickable, the single off-screen indicator points at the cheese
        // step's hint. Once the hand is cleared, that cheese is accepted, and the tomato then
        // completes the recipe with three additions in all.
        kitchen.chef.curPicked = kitchen.Drop("Cheese", dish).gameObject.AddComponent<Pickable>();
        Engine.Step();
        Assert.Equal(dish.Recipee[1].Hint.transform, kitchen.manager.offScnInd.indicators.Single().target);
        kitchen.chef.curPicked = null;
        Engine.Run(0.5f);
        kitchen.Drop("Tomato", dish);
        Engine.Run(0.5f);
        Assert.True(dish.recipePrepared);
        Assert.Equal(3, added[0]);

        // A recipe step whose Hint is null must still be accepted and complete the bowl.
        var bowl = kitchen.Dish("Bowl", new Vector3(-3, 1, 0), "Rice");
        bowl.indicatorOn = true;
        bowl.Recipee[0].Hint = null;
        Engine.Step();
        kitchen.Drop("Rice", bowl);
        Engine.Run(0.5f);
        Assert.True(bowl.recipePrepared);
    }

    [Fact]
    public void Bake()
    {
        var kitchen = new Kitchen();
        var oven = kitchen.Oven(0);
        // Creates a tray at the oven's position; ovenInd decides which oven collects it.
        BakeObject Tray(string name, float time, int ovenIndex)
        {
            var item = kitchen.Item<BakeObject>(name, oven.transform.position);
            item.bakingTime = time;
            item.ovenInd = ovenIndex;
            return item;
        }
        var pizza = Tray("Pizza", 3, 0);
        var bread = Tray("Bread", 5, 0);
        var cake = Tray("Cake", 1, 1);
        // The counter in baked goes up each time the pizza finishes baking.
        pizza.OnBakingCompleted = Kitchen.Counting(out var baked);
        Engine.Step();
        // Only trays with ovenInd 0 are collected, in creation order; the cake, with index 1, is
        // left out.
        Assert.Equal(new[] { pizza, bread }, oven.BakingObject);

        oven.StartBaking();
        Assert.True(oven.OvenAudioSource.isPlaying);
        // The pizza's 3-second time is not done at 2.9 seconds but is done at 3.1. The bread's 5
        // seconds count down in parallel to 2 remaining.
        Engine.Run(2.9f);
        Assert.False(pizza.Baked);
        Engine.Run(0.2f);
        Assert.True(pizza.Baked && oven.particles.activeSelf);
        Assert.Equal(1, baked[0]);
        Assert.Equal(2, bread.bakingTime, 3);
        Assert.False(bread.Baked || cake.Baked);

        // Moving the pizza onto the counter takes it out of the oven before baking resumes.
        pizza.transform.position = kitchen.counter.position;
        Engine.Step();
        oven.StartBaking();
        Engine.Run(0.5f);
        // Opening the door stops the sound and pauses the countdown. After 0.5 seconds of baking
        // the bread has 1.5 left, and the second spent with the door open takes nothing off.
        oven.OvenOpenCloseStatus(true);
        Engine.Step();
        Assert.False(oven.OvenAudioSource.isPlaying);
        Assert.Equal(1.5f, bread.bakingTime, 1);
        Assert.False(bread.Baked);
        Engine.Run(1);
        oven.OvenOpenCloseStatus(false);
        oven.StartBaking();
        Engine.Run(0.7f);
        Assert.True(oven.OvenAudioSource.isPlaying);
        // After closing and restarting, the bread's last 1.5 seconds run out within the 1.7
        // seconds allowed.
        Game.Until(() => bread.Baked, 1);

        // AddIngredient adds a disabled Ingredient that is enabled on drop. The crust ends up with
        // a different material carrying afterBakeTex, while the material read beforehand has no
        // main texture.
        pizza.afterBakeTex = new Texture();
        var crust = Scenes.Add<MeshRenderer>("Crust", pizza.transform);
        var raw = crust.material;
        pizza.gameObject.AddComponent<Pickable>();
        pizza.AddIngredient("Baked Pizza");
        var ingredient = pizza.GetComponent<Ingredient>();
        Assert.Equal("Baked Pizza", ingredient.name);
        Assert.False(ingredient.enabled);
        pizza.GetComponent<Pickable>().OnDropped.Invoke();
        Assert.True(ingredient.enabled);
        Assert.Same(pizza.afterBakeTex, crust.material.GetTexture("_MainTex"));
        Assert.Null(raw.GetTexture("_MainTex"));

        // SetParent makes the trays children of the oven, so moving the oven by 1 on z moves the
        // cake to z = 1.
        oven.SetParent();
        Assert.Same(oven.transform, cake.transform.parent);
        oven.transform.position += new Vector3(0, 0, 1);
        Assert.Equal(1, cake.transform.position.z, 3);
        // After RevertParentCall the cake is back under the counter within 2.1 seconds, even
        // though a new tray was added meanwhile.
        oven.RevertParentCall();
        Tray("Pie", 1, 0);
        Engine.Run(2.1f);
        Assert.Same(kitchen.counter, cake.transform.parent);
    }
}
