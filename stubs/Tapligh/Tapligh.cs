// Stand-in for the Tapligh ad SDK: loading an ad always makes one available.
public class TaplighInterface
{
    public static TaplighInterface Instance { get; } = new TaplighInterface();

    public void InitializeTapligh(string token)
    {
    }
}

public class TaplighManager
{
    public static TaplighManager instance = new TaplighManager();
    public static bool isAdReady;

    public void loadAd()
    {
        isAdReady = true;
    }
}
