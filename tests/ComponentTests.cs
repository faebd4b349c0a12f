/*
 * Checks smaller components one at a time. Each test starts from Game.Fresh or Game.Play and
 * drives frames with Engine.Step and Engine.Run. Behaviour that shows only as log lines (store,
 * ads, links, key presses) is read back from the text Game.Console captures while the given action
 * runs.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void Purchases()
    {
        var manager = Game.Play(1);
        var store = Scenes.Add<MyIAP>("Store");
        // Removing ads, buying and restoring without payment each log a refusal or a
        // nothing-to-restore line, and none of them saves RemoveAds.
        var said = Game.Console(() =>
        {
            manager.RemoveAds();
            store.MyBuyProduct("RemoveAds");
            store.Restore();
        });
        // Splitting on the message and subtracting one counts its occurrences: three pieces mean
        // two refusals.
        Assert.Equal(2, said.Split("IAPPlugin: RemoveAds not paid").Length - 1);
        Assert.Contains("IAPPlugin: nothing to restore", said);
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        // Ads are not removed, so the selection call still shows an interstitial.
        Assert.Contains("ConsoliAds: interstitial shown for 2", Game.Console(() => Game.Selection()));
    }

    [Fact]
    public void LinksInText()
    {
        Game.Fresh();
        var panel = Scenes.Make("Credits Panel");
        var text = Scenes.Add<TextPic>("Credits", panel.transform);
        text.gameObject.AddComponent<HrefManager>().hyperLinkDetails.Add(new HyperLinkDetails { name = "recipes", url = "https://recipes.example/" });
        Engine.Step();
        // A known link name logs OpenURL with its URL, while an unknown name logs nothing.
        Assert.Equal("OpenURL https://recipes.example/", Game.Console(() => text.onHrefClick.Invoke("recipes")).Trim());
        Assert.Equal("", Game.Console(() => text.onHrefClick.Invoke("menu")));
        // While its panel is inactive the text opens no link, and reactivating the panel brings
        // links back.
        panel.SetActive(false);
        Assert.Equal("", Game.Console(() => text.onHrefClick.Invoke("recipes")));
        panel.SetActive(true);
        Assert.Equal("OpenURL https://recipes.example/", Game.Console(() => text.onHrefClick.Invoke("recipes")).Trim());
    }

    [Fact]
    public void WireAndCentreOfMass()
    {
        Game.Fresh();
        var wire = Scenes.Add<AmazingWire>("Wire");
        wire.rb = wire.gameObject.AddComponent<Rigidbody>();
        wire.line = wire.gameObject.AddComponent<LineRenderer>();
        wire.linePoints = new List<Vector3>();
        wire.xForce = 3;
        wire.yForce = 10;
        // With the vertical axis held for a second, the wire moves about 3 on x (xForce) and rises
        // at 20 on y, twice yForce. Once the axis is released, vertical speed settles to yForce,
        // 10.
        Input.SetAxis("Vertical", 1);
        Game.Console(() => Engine.Run(1));
        Assert.Equal(3, wire.transform.position.x, 1);
        Assert.Equal(20, wire.rb.velocity.y, 0);
        Input.SetAxis("Vertical", 0);
        Game.Console(() => Engine.Run(1));
        Assert.Equal(10, wire.rb.velocity.y, 0);
        // After 22 s of running, the path and the line both hold exactly 1000 points.
        Game.Console(() => Engine.Run(20));
        Assert.Equal(1000, wire.linePoints.Count);
        Assert.Equal(1000, wire.line.positionCount);

        var body = Scenes.Add<Rigidbody>("Cart");
        Scenes.Make("Centre", body.transform).transform.localPosition = new Vector3(0, -0.5f, 0);
        // After one step, COM copies its child's local position, (0,-0.5,0), into the body's
        // centre of mass.
        body.gameObject.AddComponent<COM>().com = body.transform.GetChild(0);
        Engine.Step();
        Assert.Equal(new Vector3(0, -0.5f, 0), body.centerOfMass);
    }

    [Fact]
    public void Hierarchy()
    {
        Game.Fresh();
        var holder = Scenes.Add<DummyParent>("Holder");
        holder.transform.position = new Vector3(1, 2, 3);
        var switches = holder.gameObject.AddComponent<TurnOnObjectIndexwise>();
        Scenes.Make("Lamp", holder.transform, false);
        Scenes.Make("Fan", holder.transform, false).AddComponent<ObjectOnOff>();
        // After Start, the holder's dummy parent has been moved to child index 0, which puts Lamp
        // at 1 and Fan at 2. nextParent hangs under the dummy parent at the holder's position.
        Engine.Step();
        Assert.Same(holder.dummyParent.transform, holder.transform.GetChild(0));
        Assert.Same(holder.dummyParent.transform, holder.nextParent.transform.parent);
        Assert.Equal(holder.transform.position, holder.nextParent.transform.position);
        switches.On(2);
        // Index 5 is past the last child, and the call must not throw.
        switches.On(5);
        var fan = holder.transform.GetChild(2).gameObject;
        Assert.True(fan.activeSelf);
        switches.Off(2);
        Assert.False(fan.activeSelf);
        fan.GetComponent<ObjectOnOff>().TurnOnOff(true);
        Assert.True(fan.activeSelf);
        // With true, the layer change reaches nested children too, down to nextParent and the fan.
        GeneralMethods.ChangeLayer(holder.gameObject, "Camera2", true);
        int layer = LayerMask.NameToLayer("Camera2");
        Assert.Equal(layer, holder.gameObject.layer);
        Assert.Equal(layer, holder.nextParent.layer);
        Assert.Equal(layer, fan.layer);

        var camera = Scenes.Add<Camera>("Camera");
        camera.tag = "MainCamera";
        // The camera is 10 behind the sign on the same line, so LookAtCamera turns the sign's
        // forward to -z, toward the camera.
        camera.transform.position = new Vector3(1, 2, -7);
        var sign = Scenes.Add<LookAtCamera>("Sign");
        sign.transform.position = new Vector3(1, 2, 3);
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, -1), sign.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void LooksInputAndEditor()
    {
        Game.Fresh();
        var textures = new[] { new Texture() };
        var clothes = Scenes.Add<RandomClothes>("Customer");
        var skin = Scenes.Add<SkinnedMeshRenderer>("Body", clothes.transform);
        skin.materials = new[] { new Material(), new Material() };
        clothes.matInd = 1;
        clothes.textures = textures;
        var glow = Scenes.Add<ShaderAlhaAnimation>("Glow");
        glow.gameObject.AddComponent<MeshRenderer>();
        glow.min = 0.2f;
        glow.max = 0.6f;
        var ping = Scenes.Add<ExampleClass>("Ping");
        // No line is logged in the first half second, because Ping only speaks on Space.
        Assert.Equal("", Game.Console(() => Engine.Run(0.5f)));
        // RandomClothes sets the texture only on material matInd (1), as both the main and the
        // emission map.
        Assert.Same(textures[0], skin.materials[1].GetTexture("_MainTex"));
        Assert.Same(textures[0], skin.materials[1].GetTexture("_EmissionMap"));
        Assert.Null(skin.materials[0].GetTexture("_MainTex"));
        float alpha = glow.GetComponent<MeshRenderer>().material.GetColor("_Color").a;
        // Alpha is at max (0.6) at half a second and halfway (0.4) a quarter second later, moving
        // between min and max.
        Assert.Equal(0.6f, alpha, 2);
        Engine.Run(0.25f);
        Assert.Equal(0.4f, glow.GetComponent<MeshRenderer>().material.GetColor("_Color").a, 1);
        Input.Press(KeyCode.Space);
        Assert.Equal("Ping", Game.Console(() => Engine.Step()).Trim());

        var editor = Scenes.Add<EditorTime>("Editor");
        editor.dish = Scenes.Add<Dish>("Plate", null, false);
        editor.dish.Recipee = System.Array.ConvertAll(new[] { "Bread", "Cheese", "Tomato" },
            name => new RequiredIngredients { RecipeIng = name, Hint = Scenes.Make(name + " Hint") });
        // Add is private, so it is called through reflection. It keeps the recipe's length: the
        // first entry is duplicated in front and the last, Tomato, drops off, with the copy
        // sharing the original's hint object.
        typeof(EditorTime).GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
        Assert.Equal(new[] { "Bread", "Bread", "Cheese" }, System.Array.ConvertAll(editor.dish.Recipee, r => r.RecipeIng));
        Assert.Same(editor.dish.Recipee[0].Hint, editor.dish.Recipee[1].Hint);
    }
}
