using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs, played through the example's scenes and commands. The engine's state is
/// static, so these tests run one after another in this one class.</summary>
public class JobTests
{
    public JobTests()
    {
        Host.Reset();
        GameManager.Language = "zh-cn";
        GameManager.previousScene = "Scene4";
        GameManager.ProgressInfo.Clear();
    }

    static void Play(string commands)
    {
        foreach (var line in commands.Split(';')) Program.Run(line);
    }

    static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    static bool Active(string path) => Host.Find(path) != null;

    [Fact]
    public void Closet()
    {
        Play("scene Scene6; wait 1");
        var closet = Object.FindObjectOfType<ClothesDecodeManager>();
        Assert.False(closet.CheckTag());
        Play("drag Hat/Coat Table; drag Shoes/Hat Closet/Hat; drag Scarf/Shoes Closet/Shoes; drag Skirt/Scarf Closet/Scarf;"
            + "drag Shirt/Skirt Closet/Skirt; drag Coat/Shirt Closet/Shirt; drag Table/Coat Closet/Coat");
        Assert.True(closet.CheckTag());
        Assert.True(closet.IsDecode);
        Assert.True(GameManager.getProgress("Closet"));
    }
}
