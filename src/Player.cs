/*
 * Persistent player profile with completed-level lists per mode and language, language choices,
 * unlock flags, dates and four counters. Load reads the JSON stored under "player" in
 * ObscuredPrefs, or builds, saves and returns defaults when nothing is stored. Save writes the
 * profile back and then saves GameManager's PlayerExtra. Each counter keeps an offset in its
 * backing field that its getter removes. GetCompletedLevelsCount totals either all lists or one
 * mode's list in the selected language.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class Player
{
	public string UserId { get; set; }
	public string UserName { get; set; }
	public string Password { get; set; }
	public List<String> DonutMode1FaCompletedLevels { get; set; }
	public List<String> DonutMode1EnCompletedLevels { get; set; }
	public List<String> DonutMode2FaCompletedLevels { get; set; }
	public List<String> DonutMode2EnCompletedLevels { get; set; }
	public List<String> BonzaModeFaCompletedLevels { get; set; }
	public List<String> BonzaModeEnCompletedLevels { get; set; }
	public List<String> CookieModeFaCompletedLevels { get; set; }
	public List<String> CookieModeEnCompletedLevels { get; set; }

	public EnumHelpers.Lang DonutMode1Lang { get; set; }
	public EnumHelpers.Lang DonutMode2Lang { get; set; }
	public EnumHelpers.Lang BonzaModeLang { get; set; }
	public EnumHelpers.Lang CookieModeLang { get; set; }
	public bool isDonut1_Fa_Unlocked { get; set; }
	public bool isDonut1_En_Unlocked { get; set; }
	public bool isDonut2_Fa_Unlocked { get; set; }
	public bool isDonut2_En_Unlocked { get; set; }
	public bool isBonza_Fa_Unlocked { get; set; }
	public bool isBonza_En_Unlocked { get; set; }
	public bool isCookie_Fa_Unlocked { get; set; }
	public bool isCookie_En_Unlocked { get; set; }
	public DateTime RegistrationDate { get; set; }
	public List<DateTime> PlayDates { get; set; }

	/// <summary>
	/// Holds the coin count plus 12; for example, CoinCount = 5 stores 17 and reading returns 5.
	/// JsonConvert writes public properties only, so the saved JSON holds the plain count, and
	/// loading adds 12 again through the setter.
	/// </summary>
	private int _coinCount;
	public int CoinCount
    {
		// A Player whose CoinCount was never set reads -12, because the field starts at 0; Load
		// gives new players 0 by assigning every counter.
		get { return _coinCount - 12; }
        set { _coinCount = value + 12; }
	}

    /// <summary>
    /// Same scheme with an offset of 11: BaghlavaCount = 3 stores 14.
    /// </summary>
    private int _baghlavaCount;
    public int BaghlavaCount
    {
        get { return _baghlavaCount - 11; }
        set { _baghlavaCount = value + 11; }
    }

    /// <summary>
    /// Same scheme with an offset of 10: StarCount = 2 stores 12.
    /// </summary>
    private int _starCount;
    public int StarCount
    {
        get { return _starCount - 10; }
        set { _starCount = value + 10; }
    }

    /// <summary>
    /// Same scheme with an offset of 9; this counter is separate from what GetCompletedLevelsCount
    /// totals.
    /// </summary>
    private int _completedLevelsCount;
    public int CompletedLevelsCount
    {
        get { return _completedLevelsCount - 9; }
        set { _completedLevelsCount = value + 9; }
    }

    /// <summary>
    /// There is no catch here, unlike PlayerExtra.Load, so malformed saved JSON throws to the
    /// caller.
    /// </summary>
    public static Player Load()
	{
		string playerJson = ObscuredPrefs.GetString("player");
		if (!String.IsNullOrEmpty(playerJson))
		{
			return JsonConvert.DeserializeObject<Player>(playerJson);
		}
		else
		{
			// First run: every list starts empty, every mode locked, each language Fa and every
			// counter 0, and one play date is recorded.
			Player player = new Player();
			player.RegistrationDate = DateTime.Now;
			player.PlayDates = new List<DateTime>();
            player.PlayDates.Add(DateTime.Now);
			player.DonutMode1FaCompletedLevels = new List<string>();
            player.DonutMode2FaCompletedLevels = new List<string>();
            player.BonzaModeFaCompletedLevels = new List<string>();
            player.CookieModeFaCompletedLevels = new List<string>();
            player.DonutMode1EnCompletedLevels = new List<string>();
            player.DonutMode2EnCompletedLevels = new List<string>();
            player.BonzaModeEnCompletedLevels = new List<string>();
            player.CookieModeEnCompletedLevels = new List<string>();
			player.isDonut1_Fa_Unlocked = false;
			player.isDonut1_En_Unlocked = false;
			player.isDonut2_Fa_Unlocked = false;
			player.isDonut2_En_Unlocked = false;
			player.isBonza_Fa_Unlocked = false;
			player.isBonza_En_Unlocked = false;
			player.isCookie_Fa_Unlocked = false;
			player.isCookie_En_Unlocked = false;
			player.DonutMode1Lang = EnumHelpers.Lang.Fa;
			player.DonutMode2Lang = EnumHelpers.Lang.Fa;
			player.BonzaModeLang = EnumHelpers.Lang.Fa;
			player.CookieModeLang = EnumHelpers.Lang.Fa;
			player.CoinCount = 0;
            player.StarCount = 0;
            player.BaghlavaCount = 0;
			player.CompletedLevelsCount = 0;
			// Saving at once lets the next Load take the JSON branch; this needs
			// GameManager.instance.playerExtra to exist already.
			player.Save();
			return player;
		}
	}

	public void Save()
	{
		var playerJson = JsonConvert.SerializeObject(this);
		ObscuredPrefs.SetString("player", playerJson);
		// If GameManager.instance or its playerExtra is null, this throws after the player JSON is
		// already written.
		GameManager.instance.playerExtra.Save();
	}

	/// <summary>
	/// Sums all eight lists and throws if any is null, as happens when loaded JSON lacks a list.
	/// </summary>
	public int GetCompletedLevelsCount()
	{
		return DonutMode1FaCompletedLevels.Count +
			DonutMode1EnCompletedLevels.Count +
			DonutMode2FaCompletedLevels.Count +
			DonutMode2EnCompletedLevels.Count +
			BonzaModeFaCompletedLevels.Count +
			BonzaModeEnCompletedLevels.Count +
			CookieModeFaCompletedLevels.Count +
			CookieModeEnCompletedLevels.Count;
	}
	/// <summary>
	/// Uses GameManager.instance.selectedLang: Fa picks the Fa list and any other language the En
	/// list. Any mode other than DonutMode_1, DonutMode_2 and BonzaMode reads the Cookie lists.
	/// </summary>
	public int GetCompletedLevelsCount(EnumHelpers.GameplayModes mode)
	{
		if (mode == EnumHelpers.GameplayModes.DonutMode_1)
			if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
				return DonutMode1FaCompletedLevels.Count;
			else
				return DonutMode1EnCompletedLevels.Count;

		else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
			if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
				return DonutMode2FaCompletedLevels.Count;
			else
				return DonutMode2EnCompletedLevels.Count;

		else if (mode == EnumHelpers.GameplayModes.BonzaMode)
			if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
				return BonzaModeFaCompletedLevels.Count;
			else
				return BonzaModeEnCompletedLevels.Count;

		else
			if (GameManager.instance.selectedLang == EnumHelpers.Lang.Fa)
			return CookieModeFaCompletedLevels.Count;
		else
			return CookieModeEnCompletedLevels.Count;
	}
}
