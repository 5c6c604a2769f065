/*
 * Data for one gameplay mode: its name and mode value, with level lists for each language. Donut
 * 1, Donut 2 and Bonza levels are GeneralLevel lists; Cookie levels are CookieLevel lists.
 */
using Assets.Scripts.Level_Scripts;
using System.Collections.Generic;

public class Modes
{
	public string ModeName { get; set; }
	public EnumHelpers.GameplayModes GameplayModes { get; set; }
	public List<GeneralLevel> Donut1Levels_Fa { get; set; }
	public List<GeneralLevel> Donut2Levels_Fa { get; set; }
	public List<GeneralLevel> BonzaLevels_Fa { get; set; }
	public List<CookieLevel> CookieLevels_Fa { get; set; }
	public List<GeneralLevel> Donut1Levels_En { get; set; }
	public List<GeneralLevel> Donut2Levels_En { get; set; }
	public List<GeneralLevel> BonzaLevels_En { get; set; }
	public List<CookieLevel> CookieLevels_En { get; set; }
}
