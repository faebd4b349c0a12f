/*
 * Drives the chef rig that Kitchen builds through whole hand actions. Each test lays boxes around
 * the player at eye height, turns the view with Kitchen.Look, presses a crosshair button and then
 * lets the engine run. It then checks parents, tags, animator flags, IK weights and which buttons
 * show. The run lengths between checks are part of what is tested: a check just before and one
 * just after a delay pin down when a step may happen. Items start under kitchen.counter, so a
 * parent of counter means the item lies in the world and a hand parent means it is held.
 */
using UnityEngine;
using Xunit;

public class ChefTests
{
    [Fact]
    public void AimPickAndDropEitherHand()
    {
        var kitchen = new Kitchen();
        var chef = kitchen.chef;
        // The cup is 0.9 straight ahead at the camera's 1.6 height, so yaw 0 aims at it. The plate
        // mirrors it behind (yaw 180) and the shelf sits at +x (yaw 90).
        var cup = kitchen.Item<Pickable>("Cup", new Vector3(0, 1.6f, 0.9f));
        var plate = kitchen.Item<Pickable>("Plate", new Vector3(0, 1.6f, -0.9f));
        kitchen.Item<BoxCollider>("Shelf", new Vector3(1, 1.6f, 0), "Dropable");
        kitchen.Look(0);
        // Aiming at a Pickable shows the pick button, gives the crosshair the pickable colour and
        // puts the object's name on the label.
        Assert.True(kitchen.right.PickBtn.gameObject.activeSelf);
        Assert.Equal(kitchen.right.PickableClr, kitchen.right.crossHair.color);
        Assert.Equal("Cup", kitchen.right.curAimmingObj.text);

        kitchen.right.PickBtnCall();
        Assert.True(chef.animator.GetBool("Grab"));
        // Half a second in, the grab has begun but the cup is still on the counter, so picking is
        // not instant.
        Engine.Run(0.5f);
        Assert.Same(kitchen.counter, cup.transform.parent);
        Game.Until(() => chef.rightHandOccupied, 2);
        Assert.Same(kitchen.rightHand, cup.transform.parent);
        Assert.Equal("Picked", cup.tag);
        Assert.Same(cup, chef.curPicked);
        Engine.Run(1);
        // Every hold slot sits 0.1 ahead of the hand, so a settled cup must end within 0.01 of
        // slot 0's local point.
        Assert.True(Vector3.Distance(chef.InhandObjects[0].localPosition, cup.transform.localPosition) <= 0.01f);

        kitchen.Look(180);
        Assert.True(kitchen.left.PickBtn.gameObject.activeSelf);
        // The left hand has its own button method. Its sprite switches to the drop sprite as soon
        // as the pick starts, before the hand holds anything.
        kitchen.left.LeftPickBtnCall();
        Assert.Same(kitchen.left.DropSpr, kitchen.left.PickBtnImg.sprite);
        Game.Until(() => chef.leftHandOccupied, 2.5f);
        Assert.Same(kitchen.leftHand, plate.transform.parent);
        Assert.Same(plate, chef.leftCurPicked);

        // Yaw 90 aims at the shelf. The label shows the shelf's tag, not its name, and the
        // crosshair takes the drop colour.
        kitchen.Look(90);
        Assert.Equal("Dropable", kitchen.right.curAimmingObj.text);
        Assert.Equal(kitchen.right.DropableClr, kitchen.right.crossHair.color);
        kitchen.right.PickBtnCall();
        // Dropping puts the cup back in the world, tagged Pickable and with a Rigidbody. That body
        // is gone again once the hand is free and five more seconds have passed.
        Game.Until(() => chef.curPicked == null, 4);
        Assert.Same(kitchen.counter, cup.transform.parent);
        Assert.Equal("Pickable", cup.tag);
        Assert.NotNull(cup.GetComponent<Rigidbody>());
        Game.Until(() => !chef.rightHandOccupied, 4);
        Engine.Run(5);
        Assert.Null(cup.GetComponent<Rigidbody>());

        // Still facing the shelf, the left hand drops the plate there too.
        kitchen.left.LeftPickBtnCall();
        Game.Until(() => !chef.leftHandOccupied, 8);
        Assert.Same(kitchen.counter, plate.transform.parent);
        Assert.Null(chef.leftCurPicked);

        // At -90 nothing is in view: both pick buttons hide and both labels return to their idle
        // texts.
        kitchen.Look(-90);
        Assert.False(kitchen.right.PickBtn.gameObject.activeSelf);
        Assert.False(kitchen.left.PickBtn.gameObject.activeSelf);
        Assert.Equal("Left Hand", kitchen.left.curAimmingObj.text);
        Assert.Equal("Pick Object", kitchen.right.curAimmingObj.text);
    }

    [Fact]
    public void Burner()
    {
        var kitchen = new Kitchen();
        // The burner knob is 0.8 ahead and 0.1 wide, turned half round on y. Its grip point is a
        // child at the knob's own position, and the fire starts hidden.
        var knob = kitchen.Item<HearthBurner>("Knob", new Vector3(0, 1.6f, 0.8f), "Burner", 0.1f);
        knob.transform.localRotation = Quaternion.Euler(0, -180, 0);
        knob.IkPos = Scenes.Make("Knob Grip", knob.transform).transform;
        knob.Fire = Scenes.Make("Fire", null, false);
        kitchen.Look(0);
        Assert.True(kitchen.right.BrnrBtn.activeSelf);

        kitchen.right.BrnrBtnCall();
        // After 0.5 s the knob has not turned. By 2 s it is on, with the right hand within 0.15 of
        // the grip, IK weight above 0.5 and the hand's rotation within 90° of the grip's.
        Engine.Run(0.5f);
        Assert.False(knob.State);
        Game.Until(() => knob.State, 2);
        Assert.True(Vector3.Distance(kitchen.rightHand.position, knob.IkPos.position) < 0.15f);
        Assert.True(kitchen.chef.rightHandRWeight > 0.5f);
        Assert.True(Quaternion.Angle(kitchen.rightHand.rotation, knob.IkPos.rotation) < 90);
        // The fire lags the knob. It is still off when State turns true and lights within 1.2 s,
        // with the knob tipped to 90° on x.
        Assert.False(knob.Fire.activeSelf);
        Game.Until(() => knob.Fire.activeSelf, 1.2f);
        Assert.Equal(90, knob.transform.localEulerAngles.x, 0);

        Engine.Run(6);
        // A second press turns the burner off: the fire goes out within 4 s and the knob returns
        // to 0°.
        kitchen.right.BrnrBtnCall();
        Game.Until(() => !knob.Fire.activeSelf, 4);
        Assert.Equal(0, knob.transform.localEulerAngles.x, 0);
    }

    [Fact]
    public void HandsPickAgainAfterTheBurner()
    {
        var kitchen = new Kitchen();
        var knob = kitchen.Item<HearthBurner>("Knob", new Vector3(0, 1.6f, 0.8f), "Burner", 0.1f);
        // Here the grip is the knob itself.
        knob.IkPos = knob.transform;
        knob.Fire = Scenes.Make("Fire", null, false);
        var cup = kitchen.Item<Pickable>("Cup", new Vector3(0, 1.6f, -0.9f));
        kitchen.Look(0);
        kitchen.right.BrnrBtnCall();
        Game.Until(() => knob.Fire.activeSelf, 4);
        kitchen.Look(180);
        // After using the burner the right hand must still be able to pick, and the IK target it
        // stuck to must be cleared.
        kitchen.right.PickBtnCall();
        Game.Until(() => kitchen.chef.rightHandOccupied, 3);
        Assert.Same(kitchen.rightHand, cup.transform.parent);
        Assert.Null(kitchen.chef.rightStickTarget);
    }

    [Fact]
    public void BodyLeansToADistantBurnerAndBack()
    {
        var kitchen = new Kitchen();
        var chef = kitchen.chef;
        // A bend range of 1 (Kitchen sets 2) with the knob 1.4 ahead makes the body lean. Its
        // local z passes 0.5 and, once the knob is on, returns exactly to zero.
        chef.rightHandBentRange = chef.leftHandBentRange = 1;
        var knob = kitchen.Item<HearthBurner>("Knob", new Vector3(0, 1.6f, 1.4f), "Burner");
        knob.IkPos = knob.transform;
        knob.Fire = Scenes.Make("Fire");
        kitchen.Item<Pickable>("Cup", new Vector3(0, 1.6f, -0.9f));
        kitchen.Look(0);
        kitchen.right.BrnrBtnCall();
        Game.Until(() => chef.transform.localPosition.z > 0.5f, 2);
        Game.Until(() => knob.State, 3);
        Game.Until(() => chef.transform.localPosition == Vector3.zero, 8);

        kitchen.Look(180);
        // With the right hand holding the cup, the left burner button turns the knob off, and the
        // body leans again.
        kitchen.right.PickBtnCall();
        Game.Until(() => chef.rightHandOccupied, 3);
        kitchen.Look(0);
        kitchen.left.BrnrBtnCall();
        Game.Until(() => chef.transform.localPosition.z > 0.5f, 2);
        Game.Until(() => !knob.State, 3);
    }

    [Fact]
    public void FridgeAndOvenDoors()
    {
        var kitchen = new Kitchen();
        // The door is 1 ahead, with a hinge tween to -90 on y that stays disabled until the opener
        // starts it. Inside is the object that carries the Fridge tag while the door is open.
        var fridge = kitchen.Item<OpenningObject>("Fridge Door", new Vector3(0, 1.6f, 1), "Fridge", 0.4f);
        var hinge = Scenes.Add<TweenRotation>("Hinge", fridge.transform);
        hinge.enabled = false;
        hinge.to = new Vector3(0, -90, 0);
        var inside = Scenes.Make("Inside", fridge.transform);
        fridge.Info = new OpenningObjectInfo
        {
            IKPos = Scenes.Make("Handle", fridge.transform).transform,
            ClosingIkPos = Scenes.Make("Open Handle", fridge.transform).transform,
            FridgeDoorTween = hinge,
            ClosingTagObject = inside,
        };
        // The handle sits 0.1 to the right of the door and 0.2 toward the player, so the hand has
        // a real distance to cover.
        fridge.Info.IKPos.localPosition = new Vector3(0.1f, 0, -0.2f);
        fridge.OnOpen = Kitchen.Counting(out var opened);
        fridge.OnClose = Kitchen.Counting(out var closed);
        kitchen.Look(0);
        Assert.True(kitchen.right.FridgeBtn.activeSelf);

        // By 0.9 s the hand has covered more than half the way but OnOpen has not fired. By 1.1 s
        // it has fired, exactly once.
        float before = Vector3.Distance(kitchen.rightHand.position, fridge.Info.IKPos.position);
        kitchen.right.FridgeBtnCall();
        Engine.Run(0.9f);
        Assert.True(Vector3.Distance(kitchen.rightHand.position, fridge.Info.IKPos.position) < before / 2);
        Assert.Equal(0, opened[0]);
        Engine.Run(0.2f);
        Assert.Equal(1, opened[0]);
        Assert.True(fridge.Info.FridgeOpened);
        Assert.Equal("Fridge", inside.tag);
        Engine.Run(1);
        // localEulerAngles reports the -90 turn as 270.
        Assert.Equal(270, hinge.transform.localEulerAngles.y, 0);
        Assert.Null(kitchen.chef.rightStickTarget);

        // Closing sticks the right hand to the open-handle point at once. 2.1 s later the door is
        // shut, Inside is untagged and the hinge is back at 0.
        kitchen.right.FridgeBtnCall();
        Assert.Same(fridge.Info.ClosingIkPos, kitchen.chef.rightStickTarget);
        Engine.Run(2.1f);
        Assert.Equal(1, closed[0]);
        Assert.False(fridge.Info.FridgeOpened);
        Assert.Equal("Untagged", inside.tag);
        Assert.Equal(0, hinge.transform.localEulerAngles.y, 0);

        kitchen.right.FridgeBtnCall();
        // Reopening is checked mid-swing: half a second after OnOpen the hinge reads between 300
        // and 330, that is -60 to -30 of the -90 turn.
        Game.Until(() => opened[0] == 2, 1.2f);
        Engine.Run(0.5f);
        Assert.InRange(hinge.transform.localEulerAngles.y, 300, 330);

        // The oven door is at +x. The right button closes the open fridge while the left hand
        // opens the oven, and both finish within 1.1 s.
        var ovenDoor = kitchen.Item<OpenningObject>("Oven Door", new Vector3(1, 1.6f, 0), "Fridge", 0.4f);
        ovenDoor.Info = new OpenningObjectInfo { IKPos = ovenDoor.transform, ClosingIkPos = ovenDoor.transform };
        kitchen.right.FridgeBtnCall();
        kitchen.Look(90);
        kitchen.left.FridgeBtnCall();
        Engine.Run(1.1f);
        Assert.False(fridge.Info.FridgeOpened);
        Assert.True(ovenDoor.Info.FridgeOpened);
    }

    [Fact]
    public void WorkSpots()
    {
        var kitchen = new Kitchen();
        // The spot is 3 ahead on the floor. Hold and ReleasePlayer are chained after the counting
        // listeners.
        var spot = kitchen.Spot("Saucing Spot", new Vector3(0, 0, 3), true);
        spot.OnStartAction = Kitchen.Counting(out var started);
        spot.OnStartAction.AddListener(spot.Hold);
        spot.OnEndAction = Kitchen.Counting(out var ended);
        spot.OnEndAction.AddListener(spot.ReleasePlayer);
        // Before the player walks in, TriggerStartAction does nothing.
        Engine.Step();
        spot.TriggerStartAction();
        Assert.Equal(0, started[0]);

        // Walking forward brings the player into the trigger within a second. While the player is
        // inside, the start button shows and the particles hide.
        Input.SetAxis("Vertical", 1);
        Game.Until(() => spot.plyrIn, 1);
        Assert.True(spot.AlternateBtns[0].activeSelf);
        Assert.False(spot.particles.activeSelf);
        // Starting fires once and swaps the start button for the end button. Hold then places the
        // player on the spot's position.
        spot.TriggerStartAction();
        Assert.Equal(1, started[0]);
        Assert.False(spot.AlternateBtns[0].activeSelf);
        Assert.True(spot.AlternateBtns[1].activeSelf);
        Engine.Run(1);
        Assert.Equal(spot.transform.position, kitchen.player.transform.position);

        // Ending fires once and brings back the start button. Walking out hides that button and
        // restores the particles.
        spot.TriggerEndAction();
        Assert.Equal(1, ended[0]);
        Assert.True(spot.AlternateBtns[0].activeSelf);
        Input.SetAxis("Vertical", -1);
        Game.Until(() => !spot.plyrIn, 1);
        Assert.False(spot.AlternateBtns[0].activeSelf);
        Assert.True(spot.particles.activeSelf);

        // Once its task is completed, the spot shuts its collider and keeps its particles off
        // after the player leaves.
        spot.SetTaskCompleted(true);
        Input.SetAxis("Vertical", 1);
        Game.Until(() => spot.plyrIn, 1);
        Input.SetAxis("Vertical", -1);
        Game.Until(() => !spot.plyrIn, 1);
        Assert.False(spot.GetComponent<Collider>().enabled);
        Assert.False(spot.particles.activeSelf);
    }
}
