using System;
using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SequenceTests : GameTest
{
    /// <summary>
    /// Wires each empty serialized field of a component as the scene holds it: an object, an engine
    /// component on a child of its own, an empty array or string, a new serializable value.
    /// </summary>
    internal static T Fill<T>(T c) where T : Component
    {
        for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var t = f.FieldType == typeof(Collider) ? typeof(BoxCollider) : f.FieldType;
                if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (t.IsArray) { f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
                if (t == typeof(string)) { f.SetValue(c, ""); continue; }
                if (t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract) { f.SetValue(c, Activator.CreateInstance(t)); continue; }
                if (t != typeof(GameObject) && t != typeof(Localize) && (t.IsAbstract || t.Namespace?.StartsWith("UnityEngine") != true || !typeof(Component).IsAssignableFrom(t))) continue;
                var go = new GameObject(f.Name);
                go.transform.SetParent(c.transform);
                if (t == typeof(Localize)) go.AddComponent<Text>();
                f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
            }
        return c;
    }

    internal static T Filled<T>(string name = null, Action<T> set = null) where T : Component
    {
        return Make<T>(name, c => { set?.Invoke(c); Fill(c); });
    }

    [Fact]
    public void MoveOnStart_SlidesInFromBehindAtItsSpeed()
    {
        var mover = Make<MoveOnStart>("Mover", m => Host.Set(m, "speed", 2f));

        Host.Frame();
        Assert.Equal(-2f, mover.transform.position.z, 1);
        Host.Seconds(0.5f);
        Assert.Equal(-1f, mover.transform.position.z, 1);
        Host.Seconds(0.55f);
        Assert.Equal(0f, mover.transform.position.z, 3);
    }

    private class PassingTest : Test.TestBase
    {
        public override void Run() { Invoke("TestPassed", 0.8f); }
    }

    [Fact]
    public void TestRunner_RunsItsTestsInOrder_EachWithinItsTimeout()
    {
        Make<Test.TestRunner>("Tests", r => Host.Set(r, "tests", new Test.TestBase[] { new GameObject().AddComponent<PassingTest>(), new GameObject().AddComponent<PassingTest>() }));

        Host.Seconds(1.7f);
        Assert.True(Host.Logged("Running test 2") && Host.Logged("All tests finished"));
        Host.Seconds(2f);
        Assert.Empty(Host.Errors);
        Assert.Equal(0, Host.breaks);
    }

    [Fact]
    public void HintPanel_FadesInAndOutWithItsRenderer_AndAToggleDuringAFadeOutBringsItBack()
    {
        var panel = Make<GameObjectActivateDeactivate>("Hint", p =>
        {
            p.gameObject.AddComponent<CanvasGroup>();
            p.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        });
        var group = panel.GetComponent<CanvasGroup>();
        var material = panel.GetComponent<Renderer>().sharedMaterial;
        int hidden = 0;
        panel.onObjectHidden = () => hidden++;

        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.Equal(1f, group.alpha);
        panel.Toggle();
        Host.Seconds(0.6f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal((1, 0f), (hidden, material.color.a));

        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.Equal((1f, 1f), (group.alpha, material.color.a));
        panel.Toggle();
        Host.Seconds(0.2f);
        panel.Toggle();
        Host.Seconds(1.1f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal((1, 1f, 1f), (hidden, group.alpha, material.color.a));
        GameObjectActivateDeactivate.isShowing = false;
    }
}
