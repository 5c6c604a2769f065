// Scene builder: Gameplay, with the prefabs its scripts load or instantiate.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameplayScene
{
    public static void Build()
    {
        FillAll();
    }

    /// <summary>Runs inside Prefabs.Register.</summary>
    public static void RegisterPrefabs()
    {
    }
}
