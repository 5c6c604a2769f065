// Scene builder: SplashScreen, the first scene. GameManager lives here with its AudioSource and is
// kept across scenes.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SplashScreenScene
{
    public static void Build()
    {
        Add<AudioSource>("GameManager");
        Add<GameManager>("GameManager");
        var splash = Add<SplashScript>("Canvas/Splash");
        splash.transparentBG = Add<Image>("Canvas/Splash/TransparentBG").gameObject;
        splash.DalnetoLogo = Add<Image>("Canvas/Splash/DalnetoLogo");
        splash.NSFLogo = Add<Image>("Canvas/Splash/NSFLogo");
        FillAll();
    }
}
