using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and builds it from the example's own pieces.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        Localizator.Language = Localizator.Lang.English;
    }

    protected static void Run(float seconds)
    {
        for (int i = (int)(seconds / 0.02f + 0.5f); i > 0; i--)
        {
            Engine.Step(0.02f);
        }
    }

    protected static T[] All<T>() where T : Component
    {
        return Engine.scene.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    protected static bool InScene(string name)
    {
        return Engine.scene.Any(g => g.name == name);
    }

    protected static AudioClip LastSound
    {
        get { return SoundPlayer.Instance.audio.lastPlayed; }
    }
}
