// Scene builder: JellyGameplay, columns of letters slid up and down, with the column and tile prefabs.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class JellyGameplayScene
{
    static JellyColumn column;

    public static void Build()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        var game = Add<JellyGameplayScripts>("JellyGameplayScripts");
        game.wordText = Add<Text>("Canvas/Word");
        game.levelNumberText = Add<Text>("Canvas/LevelNumber");
        Add<JellyContainer>("Columns").jellyColumnPrefab = column;
        FillAll();
    }

    /// <summary>Runs inside Prefabs.Register.</summary>
    public static void RegisterPrefabs()
    {
        // Tiles sit one unit apart in the column, which is scaled to the 0.7 step of the slots;
        // its collider covers six tiles either way.
        var tile = Prefabs.Make<JellyTile>("JellyTile");
        tile.gameObject.AddComponent<SpriteRenderer>();
        tile.TileText = Add<TMPro.TextMeshPro>("Letter", tile.gameObject);
        Fill(tile);
        column = Prefabs.Make<JellyColumn>("JellyColumn");
        column.gameObject.tag = "JellyColumn";
        column.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        column.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 12);
        column.jellyTilePrefab = tile;
        Fill(column);
    }
}
