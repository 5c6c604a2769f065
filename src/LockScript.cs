/*
 * Turns each game mode's lock overlay on or off according to GameManager.isModeLocked. The first
 * instance to wake becomes the shared instance. Nothing here refreshes the overlays automatically,
 * so SetLocks has to be called again whenever the unlock state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockScript : MonoBehaviour
{
    //Singleton
    public static LockScript instance;

    public GameObject Donut1_Lock;
    public GameObject Donut2_Lock;
    public GameObject Bonza_Lock;
    public GameObject Cookie_Lock;
    public GameObject Jelly_Lock;
    public Text Donut1_Lock_Star;
    public Text Donut2_Lock_Star;
    public Text Bonza_Lock_Star;
    public Text Cookie_Lock_Star;

    /// <summary>
    /// Keeps the first instance; a later copy leaves the shared reference untouched.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetLocks()
    {
        Donut1_Lock.SetActive(GameManager.instance.isModeLocked(EnumHelpers.GameplayModes.DonutMode_1));
        Donut2_Lock.SetActive(GameManager.instance.isModeLocked(EnumHelpers.GameplayModes.DonutMode_2));
        Bonza_Lock.SetActive(GameManager.instance.isModeLocked(EnumHelpers.GameplayModes.BonzaMode));
        Cookie_Lock.SetActive(GameManager.instance.isModeLocked(EnumHelpers.GameplayModes.CookieMode));
        Jelly_Lock.SetActive(GameManager.instance.isModeLocked(EnumHelpers.GameplayModes.JellyMode));
    }
}
