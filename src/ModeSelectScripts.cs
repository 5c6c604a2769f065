/*
 * Each time its object is enabled, refreshes the main menu's language buttons, then its star
 * counts and progress bars.
 */
using UnityEngine;

public class ModeSelectScripts : MonoBehaviour 
{
	void OnEnable()
	{
		MainMenuScript.instance.SetLangButtons();
		MainMenuScript.instance.SetStars();
	}
}
