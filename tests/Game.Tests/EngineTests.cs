using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock for the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    /// <summary>
    /// Steps in frames of 0.1 s until the target is reached. For example, Run(1f) runs 10 frames
    /// and Run(4.5f) runs 45. The 0.001 margin stops float rounding in the running sum from adding
    /// one extra frame when the sum lands just below the target.
    /// </summary>
    internal static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 0.1f) Host.Frame(0.1f);
    }

    /// <summary>
    /// Ping is private and is reached only through the Invoker's MethodName. Take is public, so the
    /// Invoke extension can pass options to it.
    /// </summary>
    class Probe : Invoker
    {
        public int pings;
        public object options;
        void Ping() { pings++; }
        public void Take(object given) { options = given; }
    }

    [Fact]
    public void ScreenFaderFadeOutReachesOpaqueAndCallsBackOnce()
    {
        ScreenFader fader = new GameObject("fader").AddComponent<ScreenFader>();
        int calls = 0;
        fader.FadeOut(() => calls++);
        // After 4.5 s the fade has started but is not finished. By 5.5 s the screen is fully
        // opaque. The callback is checked at 6.5 s, and it has then run exactly once.
        Run(4.5f);
        Assert.Equal(0, calls);
        Assert.True(GUI.color.a < 1f);
        Run(1f);
        Assert.Equal(1f, GUI.color.a);
        Run(1f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ScreenFaderFadeOutInWaitsThenFadesBackToClear()
    {
        ScreenFader fader = new GameObject("fader").AddComponent<ScreenFader>();
        // With a 1 s wait, the out callback has run by 5.3 s and the screen is still opaque at 5.8
        // s. By 11.3 s the fade back has reached zero alpha.
        fader.fadeOutInWaitTime = 1f;
        int outCalls = 0, inCalls = 0;
        fader.FadeOutIn(() => outCalls++, () => inCalls++);
        Run(5.3f);
        Assert.Equal(1, outCalls);
        Run(0.5f);
        Assert.Equal(1f, GUI.color.a);
        Run(5.5f);
        Assert.Equal(1, outCalls);
        Assert.Equal(1, inCalls);
        Assert.Equal(0f, GUI.color.a);

        // A second cycle on the same fader completes within 12 s, so the fader can be reused after
        // a full out-and-in.
        fader.FadeOutIn(() => outCalls++, () => inCalls++);
        Run(12f);
        Assert.Equal((2, 2), (outCalls, inCalls));
    }

    [Fact]
    public void FaderFadesAlphaOnTheTransparentShaderAndGivesBackShaderAndColour()
    {
        GameObject tank = new GameObject("tank");
        Material material = new Material(Shader.Find("Standard"));
        material.SetColor("_Color", new Color(0.5f, 0.25f, 1f, 1f));
        tank.AddComponent<Renderer>().materials = new[] { material };
        Fader fader = tank.AddComponent<Fader>();
        fader.TransparentShader = Shader.Find("Transparent");
        bool? completed = null;
        fader.onCompleteFade = fadeIn => completed = fadeIn;

        // A 2 s fade-in sits near half alpha after 1 s and uses the transparent shader while it
        // runs. When it ends, it reports true and puts back the original shader and the full
        // original colour.
        fader.SetFadeIn(2f);
        Run(1f);
        Assert.Same(fader.TransparentShader, material.shader);
        Assert.InRange(material.GetColor("_Color").a, 0.4f, 0.6f);
        Assert.True(fader.IsFading());
        Run(1.2f);
        Assert.Equal(true, completed);
        Assert.False(fader.IsFading());
        Assert.Same(Shader.Find("Standard"), material.shader);
        Color restored = material.GetColor("_Color");
        Assert.Equal((0.5f, 0.25f, 1f, 1f), (restored.r, restored.g, restored.b, restored.a));

        // A fade-out ends at zero alpha and keeps the transparent shader, reporting false. Only a
        // following fade-in brings back the original shader.
        fader.SetFadeOut(1f);
        Run(1.2f);
        Assert.Equal(false, completed);
        Assert.Equal(0f, material.GetColor("_Color").a);
        Assert.Same(fader.TransparentShader, material.shader);
        fader.SetFadeIn(1f);
        Run(1.2f);
        Assert.Same(Shader.Find("Standard"), material.shader);
    }

    [Fact]
    public void MaterialUVSetterShowsOneTileOfASheetAndGoes()
    {
        GameObject quad = new GameObject("quad");
        Mesh mesh = new Mesh { uv = new[] { new Vector2(0, 0), new Vector2(1, 1) } };
        quad.AddComponent<MeshFilter>().mesh = mesh;
        MaterialUVSetter setter = quad.AddComponent<MaterialUVSetter>();
        // A 4×2 sheet makes each tile 0.25 wide and 0.5 high. Index 1 maps uv (0,0) to (0.25,0.5)
        // and (1,1) to (0.5,1), so the mesh's corners span exactly one tile.
        setter.TileCountX = 4;
        setter.TileCountY = 2;
        setter.SpriteIndex = 1;
        Host.Frame(0.1f);
        Assert.Equal((0.25f, 0.5f), (mesh.uv[0].x, mesh.uv[0].y));
        Assert.Equal((0.5f, 1f), (mesh.uv[1].x, mesh.uv[1].y));
        // After one frame the setter has removed itself from the object.
        Assert.True(quad.GetComponent<MaterialUVSetter>() == null);
    }

    [Fact]
    public void InvokerRunsTheNamedMethodAfterItsTime()
    {
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.MethodName = "Ping";
        // With Time at 1 s, nothing has happened at 0.8 s and there is one ping by 1.3 s. The
        // count is still one at 2.3 s, so the call is not repeated.
        probe.Time = 1f;
        Run(0.8f);
        Assert.Equal(0, probe.pings);
        Run(0.5f);
        Assert.Equal(1, probe.pings);
        Run(1f);
        Assert.Equal(1, probe.pings);
    }

    [Fact]
    public void ExtensionInvokeCallsThePublicMethodWithItsOptionsAfterTheDelay()
    {
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.MethodName = "Ping";
        // The long Time keeps the Invoker's own Ping from firing during this test.
        probe.Time = 100f;
        // A zero delay calls Take at once, before any frame runs. A 1 s delay waits for the clock.
        probe.Invoke("Take", "now", 0f);
        Assert.Equal("now", probe.options);
        probe.Invoke("Take", "later", 1f);
        Run(0.8f);
        Assert.Equal("now", probe.options);
        Run(0.5f);
        Assert.Equal("later", probe.options);
    }

    [Fact]
    public void GetNameGivesTheFirstPropertyOrEmpty()
    {
        // Uses the name of the first property of the anonymous object. A null argument gives the
        // empty string.
        Assert.Equal("Speed", ExtensionMethods.GETNAME(new { Speed = 3, Power = 5 }));
        Assert.Equal(string.Empty, ExtensionMethods.GETNAME<string>(null));
    }

    [Fact]
    public void ParticleAutoDestroyerWaitsForEveryParticleSystem()
    {
        GameObject effect = new GameObject("effect");
        effect.AddComponent<ParticleSystem>().duration = 0.5f;
        GameObject spark = new GameObject("spark");
        spark.AddComponent<ParticleSystem>().duration = 1.5f;
        spark.transform.SetParent(effect.transform);
        // The child system lasts 1.5 s, longer than the parent's 0.5 s. The object must therefore
        // outlive 1 s and be gone by 2 s, along with its child. The == null checks rely on
        // UnityEngine.Object's equality for destroyed objects.
        effect.AddComponent<ParticleAutoDestroyer>();
        Run(1f);
        Assert.True(effect != null);
        Run(1f);
        Assert.True(effect == null);
        Assert.True(spark == null);
    }

    [Fact]
    public void MultiValueDictionaryKeepsEachKeysValuesInOrder()
    {
        MultiValueDictionary<int, string> values = new MultiValueDictionary<int, string>();
        values.Add(1, "a");
        values.Add(2, "b");
        // A repeated key appends to that key's list and does not replace it.
        values.Add(1, "c");
        Assert.Equal(new List<string> { "a", "c" }, values[1]);
        Assert.Equal(new List<string> { "b" }, values[2]);
    }
}
