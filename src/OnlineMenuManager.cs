// The online mode's menu manager: switches between the character select and opponent finder menus.
using UnityEngine;

public class OnlineMenuManager : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake, so it stays null until an instance wakes, and the last instance to
    /// wake replaces it.
    /// </summary>
    public static OnlineMenuManager instance;

    public GameObject menu;
    public GameObject characterSelectMenu;
    public GameObject opponentFinderMenu;

    void Awake()
    {
        instance = this;
    }

    public void TurnOnMenu()
    {
        menu.SetActive(true);
    }

    public void TurnOffMenu()
    {
        menu.SetActive(false);
    }

    /// <summary>
    /// Each switch turns the other submenu off before turning its own on, so after either call only
    /// one of the two is active.
    /// </summary>
    public void GoToCharacterSelectMenu()
    {
        opponentFinderMenu.SetActive(false);
        characterSelectMenu.SetActive(true);
    }

    public void GoToOpponentFinderMenu()
    {
        characterSelectMenu.SetActive(false);
        opponentFinderMenu.SetActive(true);
    }
}
