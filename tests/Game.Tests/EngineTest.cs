using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and empty PlayerPrefs, with the example's scenes registered.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
        Scenes.Register();
    }

    protected static GameObject Obj(string name, Transform parent = null, params Type[] components) =>
        Scenes.Obj(name, parent, components);

    protected static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

    protected static T Wired<T>(string name) where T : Component => EngineHost.Wire(Add<T>(name));

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
