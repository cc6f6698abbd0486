using System;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one open scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens a scene with the example's own builders and plays input lines as the start does.</summary>
public abstract class SceneTest : IDisposable
{
    protected static UISceneCommonView Hud { get { return UISceneCommonView.m_UISceneCommonView; } }

    protected static void Open(string scene)
    {
        Host.scenes[1] = Scenes.builders["tower"];
        Host.Open(Scenes.builders[scene]);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Equal("", Program.Do(line));
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>()[0];
    }

    protected static string LevelOver()
    {
        return !Hud.levelOverView.activeSelf ? "none" : Hud.winView.activeSelf ? "win " + Hud.levelOverScoreText.text : "lose " + Hud.levelOverScoreText.text;
    }

    /// <summary>The scripts threw nothing.</summary>
    public void Dispose()
    {
        Assert.Empty(Host.errors);
    }
}
