// Scene builder: MainMenu.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MainMenuScene
{
    public static void Build()
    {
        FillAll();
    }
}
