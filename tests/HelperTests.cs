/*
 * Tests the shared helpers. EventManager's bus keeps one entry per listener and name and runs
 * listeners in order. Singleton<T> finds a placed component or creates a GameObject named after
 * the type. XmlReader fills every field of the skin, item, level and endless tables. GradientIamge
 * recolours a UI mesh held in a VertexHelper. The gradient facts build a 10 x 20 quad and set the
 * effect's private fields by reflection. They then read vertices back one by one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void EventBusRunsEachListenerOnceInOrder()
    {
        Play.Fresh();
        string log = "";
        // b is added twice but runs once, and a stays first. The "y" listener is not run, and the
        // number 1 reaches the listeners as "1", giving "a1b1".
        Event_CallBack a = s => log += "a" + s, b = s => log += "b" + s;
        EventManager bus = EventManager.GetInstance;
        bus.AddEventListener("x", a);
        bus.AddEventListener("x", b);
        bus.AddEventListener("x", b);
        bus.AddEventListener("y", a);
        bus.DispatchEvent("x", 1);
        Assert.Equal("a1b1", log);
        // After removal, dispatching "x" or a name nobody listens to adds nothing. RemoveAllEvent
        // drops the new "x" listener and the "y" one too, so the log stays "a1b1".
        bus.RemoveEventListener("x", a);
        bus.RemoveEventListener("x", b);
        bus.DispatchEvent("x");
        bus.DispatchEvent("nobody");
        bus.AddEventListener("x", b);
        bus.RemoveAllEvent();
        bus.DispatchEvent("x");
        bus.DispatchEvent("y");
        Assert.Equal("a1b1", log);
    }

    /// <summary>
    /// Placed is added to a GameObject by hand, and Instance must return that component.
    /// </summary>
    class Placed : Singleton<Placed> { }

    /// <summary>
    /// Made is never placed, so Instance has to create its own GameObject, which the test expects
    /// to be named "Made".
    /// </summary>
    class Made : Singleton<Made> { }

    [Fact]
    public void SingletonsAreComponentsOnAGameObject()
    {
        Play.Fresh();
        // Dispose first so Instance is built anew for this game.
        IconManager.Dispose();
        Assert.Same(IconManager.Instance, IconManager.Instance);
        Assert.NotNull(IconManager.Instance.gameObject);
        Placed placed = new GameObject("placed").AddComponent<Placed>();
        Assert.Same(placed, Singleton<Placed>.Instance);
        Assert.Same(Made.Instance, Made.Instance);
        Assert.Equal("Made", Made.Instance.gameObject.name);
    }

    [Fact]
    public void XmlTablesFillEveryField()
    {
        var skins = XmlReader.ReadSkinData("Data/Skin");
        Assert.Equal(2, skins.Count);
        var s = skins[0];
        // Every skin field is compared at once, including text with non-ASCII characters and an
        // ampersand, which must come through as written.
        Assert.Equal((3, "gold", 200, 5, "红球 & 蓝", "a red ball", "ball", "no", "locked", "yes"),
            (s.SkinID, s.UnlockType, s.Price, s.UnlockConditions, s.SkinName, s.Description, s.SkinType, s.TaskFinish, s.UnlockStatus, s.NewItem));
        Assert.Equal(4, skins[1].SkinID);

        var item = Assert.Single(XmlReader.ReadItemData("Data/Item"));
        Assert.Equal(7, item.index);
        // Item rows carry 20 numbered columns, filled here as 101 to 120. Level rows carry 20
        // weights, 201 to 220, and endless rows carry 10.
        for (int i = 0; i < 20; i++)
            Assert.Equal(101 + i, item.items[i]);

        var level = Assert.Single(XmlReader.ReadLevelData("Data/Level"));
        Assert.Equal((2, 30, 1, 2, 3, 60), (level.level, level.targetCount, level.itemColorId, level.clearColorID, level.cylinderColorID, level.sum));
        for (int i = 0; i < 20; i++)
            Assert.Equal(201 + i, level.weights[i]);

        var endless = Assert.Single(XmlReader.ReadEndlessData("Data/Endless"));
        Assert.Equal(9, endless.id);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, endless.weights);
    }

    /// <summary>
    /// Red is set as the effect's colour and Blue on the quad's vertices, so any vertex the effect
    /// touched can be told apart.
    /// </summary>
    static readonly Color Red = new Color(1, 0, 0), Blue = new Color(0, 0, 1);

    /// <summary>A 10 x 20 quad, corners from the top left going clockwise, in two triangles.</summary>
    static VertexHelper Quad()
    {
        VertexHelper vh = new VertexHelper();
        // uv0 equals the position, so a vertex the effect adds can be checked for interpolated uv
        // as well as position.
        foreach (var p in new[] { (0, 20), (10, 20), (10, 0), (0, 0) })
            vh.AddVert(new UIVertex { position = new Vector3(p.Item1, p.Item2, 0), color = Blue, uv0 = new Vector2(p.Item1, p.Item2) });
        // The two triangles share corners 0 and 2, giving 4 vertices and 6 indices.
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
        return vh;
    }

    /// <summary>
    /// Host.Reset gives the effect's GameObject a fresh scene. The effect's settings are private,
    /// so they are written by reflection. Enum.ToObject turns the plain int into the field's own
    /// enum type, where 0 and 1 select the two directions tested.
    /// </summary>
    static GradientIamge Effect(bool isMid, int direction)
    {
        Host.Reset();
        GradientIamge effect = new GameObject("image").AddComponent<GradientIamge>();
        Type type = typeof(GradientIamge);
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        type.GetField("color", flags).SetValue(effect, Red);
        type.GetField("isMid", flags).SetValue(effect, isMid);
        FieldInfo field = type.GetField("mDirection", flags);
        field.SetValue(effect, Enum.ToObject(field.FieldType, direction));
        return effect;
    }

    static UIVertex Vertex(VertexHelper vh, int i)
    {
        UIVertex v = new UIVertex();
        // PopulateUIVertex copies the stored vertex i into v.
        vh.PopulateUIVertex(ref v, i);
        return v;
    }

    [Fact]
    public void MidGradientSplitsEachQuadAtItsMiddle()
    {
        VertexHelper vh = Quad();
        // Mid mode turns 4 vertices into 6 and 6 indices into 12. The new vertices 2 and 5 sit on
        // the midline y = 10 of the 20-high quad and take the effect's Red; their uv is the
        // midpoint (10, 10). The corner at index 3 keeps its Blue.
        Effect(true, 0).ModifyMesh(vh);
        Assert.Equal(6, vh.currentVertCount);
        Assert.Equal(12, vh.currentIndexCount);
        Assert.Equal((10f, 10f, Red), (Vertex(vh, 2).position.x, Vertex(vh, 2).position.y, Vertex(vh, 2).color));
        Assert.Equal((0f, 10f, Red), (Vertex(vh, 5).position.x, Vertex(vh, 5).position.y, Vertex(vh, 5).color));
        Assert.Equal(new Vector2(10, 10), Vertex(vh, 2).uv0);
        Assert.Equal(Blue, Vertex(vh, 3).color);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void GradientLerpsFromTheFirstColourAcrossTheMesh(int direction)
    {
        VertexHelper vh = Quad();
        // Without mid, the mesh comes back with one vertex per index, so 6. Each colour is lerped
        // from the vertex's Blue to Red by y / 20 for direction 0 or x / 10 for direction 1. For
        // example, the top edge at y = 20 ends fully Red and the bottom edge stays Blue.
        Effect(false, direction).ModifyMesh(vh);
        Assert.Equal(6, vh.currentVertCount);
        for (int i = 0; i < 6; i++)
        {
            UIVertex v = Vertex(vh, i);
            float t = direction == 0 ? v.position.y / 20 : v.position.x / 10;
            Assert.Equal(Color.Lerp(Blue, Red, t), v.color);
        }
    }

    [Fact]
    public void InactiveEffectOrEmptyMeshIsLeftAlone()
    {
        VertexHelper vh = Quad();
        GradientIamge effect = Effect(true, 0);
        // A disabled effect returns before touching the mesh, so the quad keeps its 4 vertices.
        effect.enabled = false;
        effect.ModifyMesh(vh);
        Assert.Equal(4, vh.currentVertCount);
        VertexHelper empty = new VertexHelper();
        // An empty mesh gains no indices.
        Effect(false, 0).ModifyMesh(empty);
        Assert.Equal(0, empty.currentIndexCount);
    }
}
