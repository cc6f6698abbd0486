using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void GradientColoursByHeightAndAnOffEffectLeavesTheMesh()
    {
        Open("gradient");
        Do("hud");
        VertexHelper mesh = Scenes.Strip();
        GameObject.Find("Title").GetComponent<Gradient>().ModifyMesh(mesh);
        string colours = Scenes.Vertices(mesh);
        // Heights 0, 50 and 100 are expected to run from black to white, and the midpoint comes
        // out as 127 rather than 128.
        Assert.Contains("y=0 RGBA(0, 0, 0, 255)", colours);
        Assert.Contains("y=50 RGBA(127, 127, 127, 255)", colours);
        Assert.Contains("y=100 RGBA(255, 255, 255, 255)", colours);

        VertexHelper plain = Scenes.Strip();
        GameObject.Find("Plain").GetComponent<Gradient>().ModifyMesh(plain);
        // The Plain object's gradient must leave the strip without the black that the Title
        // gradient gives its bottom.
        Assert.DoesNotContain("RGBA(0, 0, 0", Scenes.Vertices(plain));
    }

    [Fact]
    public void MonsterDebugKeysDriveTheAnimator()
    {
        Open("monster");
        Animator anim = GameObject.Find("Monster").GetComponent<Animator>();
        Do("key A", "key B", "key C", "key D");
        Assert.True(anim.bools["Idle"]);
        // The four key lines give one bool and three triggers, and the triggers list keeps the
        // order in which they were set.
        Assert.Equal(new[] { "Attack", "Die", "Hit" }, anim.triggers.ToArray());
    }
}
