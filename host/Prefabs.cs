// Prefab builders: the prefabs the scripts load with Resources.Load or hold in serialized fields.
using Menu_Scripts.Leaderboard;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class Prefabs
{
    public static LevelTile levelTile;
    public static LeaderboardObject leaderboardRow;
    public static AvatarPart avatarPart;

    /// <summary>Runs inside EngineLoop.Build, so the prefabs get no messages.</summary>
    public static void Register()
    {
        levelTile = Make<LevelTile>("LevelTile");
        levelTile.levelNumberText = Add<Text>("Number", levelTile.gameObject);
        levelTile.unlockGameObject = Obj("Unlock", levelTile.gameObject, false);
        leaderboardRow = Make<LeaderboardObject>("LeaderboardRow");
        leaderboardRow.gameObject.AddComponent<Image>();
        avatarPart = Make<AvatarPart>("AvatarPart");
        Add<Button>("AvatarPart", avatarPart.gameObject);
        Fill(levelTile);
        Fill(leaderboardRow);
        Fill(avatarPart);
        GameplayScene.RegisterPrefabs();
        CookieModeScene.RegisterPrefabs();
        OnlineGameplayScene.RegisterPrefabs();
        JellyGameplayScene.RegisterPrefabs();
    }

    /// <summary>A prefab: a root object with its script, every serialized reference a blank child.</summary>
    public static T Make<T>(string name, string path = null) where T : Component
    {
        var root = new GameObject(name) { placeholder = true };
        root.AddComponent<RectTransform>();
        var script = root.AddComponent<T>();
        EngineLoop.Prefab(root);
        if (path != null)
        {
            Resources.RegisterPrefab(path, root);
        }
        return script;
    }
}
