/*
 * Keeps the game's shared state in one GameManager that survives scene loads. Awake loads the
 * player data, runs one-time checks on the coin count and on Donut level progress, and loads every
 * level list from JSON resources. It then starts the sign-up, token or initial-data request.
 * SetFilePaths points each mode's level file at "-fa" or "-en" from that mode's language;
 * LoadAllLevels forces Persian while it loads, so the cached lists always come from the Persian
 * files. Other methods lock modes or unlock them with coins, play sounds, store cookie level
 * status, and turn completed-level lists into a string of last level ids and back.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using OneSignalPush.MiniJSON;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Level_Scripts;
using System.Text;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by MakeSingleton to the first GameManager that wakes. Many methods go through
	/// instance.player rather than player; the two are the same object only on that first manager.
	/// </summary>
	public static GameManager instance;
	[HideInInspector]
	public Player player;
	[HideInInspector]
	public List<ShopLog> shopLogs;
	[HideInInspector]
	public List<StoryNode> allStory = new List<StoryNode>();

	[HideInInspector]
	public List<Pattern> allFaPatterns = new List<Pattern>();

	[HideInInspector]
	public List<GeneralLevel> allDonut1FaLevels = new List<GeneralLevel>();

	[HideInInspector]
	public List<GeneralLevel> allDonut2FaLevels = new List<GeneralLevel>();

	[HideInInspector]
	public List<GeneralLevel> allBonzaFaLevels = new List<GeneralLevel>();

	[HideInInspector]
	public List<CookieLevel> allCookieFaLevels = new List<CookieLevel>();

	/// <summary>
	/// Read by IsLastLevel. It is separate from the player's per-mode language fields.
	/// </summary>
	public EnumHelpers.Lang selectedLang;
	public EnumHelpers.GameplayModes selectedMode;

	/// <summary>
	/// Filled by SetLevelString; ek holds the joined text of these byte arrays.
	/// </summary>
	private List<byte[]> levelStrings;
	public TextAsset levelStringText;
	private string ek;



	#region Levels Json Paths

	/// <summary>
	/// Both pattern paths start the same and differ only after SetFilePaths rewrites their
	/// "-fa"/"-en" suffix. Each rewritten path must contain exactly one of those suffixes for the
	/// Replace calls to switch it.
	/// </summary>
	private string patterns1JsonPath = string.Format("{0}/{1}", "Levels", "patterns-fa");

	private string patterns2JsonPath = string.Format("{0}/{1}", "Levels", "patterns-fa");

	private string donut1LevelsJsonPath = string.Format("{0}/{1}", "Levels", "donut1-levels-fa");

	private string donut2LevelsJsonPath = string.Format("{0}/{1}", "Levels", "donut2-levels-fa");

	private string bonzaLevelsJsonPath = string.Format("{0}/{1}", "Levels", "bonza-levels-fa");

	private string cookieLevelsJsonPath = string.Format("{0}/{1}", "Levels", "cookie-levels-fa");

	/// <summary>
	/// The jelly, online and story paths are never rewritten by SetFilePaths.
	/// </summary>
	private string jellyLevelsJsonPath = string.Format("{0}/{1}", "Levels", "jelly-levels-fa");

	private string onlineLevelsJsonPath = string.Format("{0}/{1}", "Levels", "online-levels-fa");

	private string storyJsonPath = string.Format("{0}/{1}", "Levels", "StoryJson");

	#endregion

	
	public List<GeneralLevel> allCurrentModeLevels;
	[HideInInspector]
	public PlayerExtra playerExtra = new PlayerExtra();

	#region Audio Clips
	[SerializeField]
	private AudioClip tapClip;
	[SerializeField]
	private AudioClip levelFinishClip;
	[SerializeField]
	private AudioClip getCoinClip;
	[SerializeField]
	private AudioClip failClip;
	[SerializeField]
	private AudioClip wordFoundClip;
	[SerializeField]
	private AudioClip wheelWin;

	[SerializeField]
	private AudioClip wheelRotate;

	[SerializeField]
	private AudioClip cookie_revealWord;
	[SerializeField]
	private AudioClip cookie_chooseCookie;
	[SerializeField]
	private AudioClip cookie_shuffle;
	[SerializeField]
	private AudioClip cookie_WrongWord;
	[SerializeField]
	private AudioClip cookie_duplicateWord;
	[SerializeField]
	private AudioClip cookie_dummyWordFound;

	[SerializeField]
	private AudioClip donut_Help;
	[SerializeField]
	private AudioClip donut_chooseTile;
	[SerializeField]
	private AudioClip donut_swipeTiles;

	[SerializeField]
	private AudioClip skipDialog;
	[SerializeField]
	private AudioClip notEnoughCoins;

	[SerializeField]
	private AudioClip unlockLevel;
	#endregion
	
	/// <summary>
	/// Loaded from the "isMute" obscured pref in InitializeGame.
	/// </summary>
	public bool isMute = false;

	#region CookieLevel Status
	/// <summary>
	/// Map from level number to a stored flag. Null until GetCookieLevelStatus runs;
	/// SaveCookieLevelStatus updates it and writes it back to prefs.
	/// </summary>
	public Dictionary<int, bool> cookieFaLevelStatus;
	public Dictionary<int, bool> cookieEnLevelStatus;
	#endregion

	public EnumHelpers.ShopTypes shopType;

	private string oneSignalAppId = "YOUR_ONESIGNAL_APP_ID";

	[HideInInspector]
	public string currentSeasonName;

	public bool isCTAShown = false;

	[HideInInspector]
	public bool backToLevelSelect = false;

	private string str = "YOUR_ENCRYPTION_KEY";

	/// <summary>
	/// MakeSingleton must run before InitializeGame, because SetFilePaths (called from
	/// LoadAllLevels) reads instance.player.
	/// </summary>
	void Awake()
	{
		// Stops the device screen from dimming or sleeping while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		MakeSingleton();
		InitializeGame();
	}

	/// <summary>
	/// Also called by ResetGame after both prefs stores are wiped, so every step must work with no
	/// saved data.
	/// </summary>
	private void InitializeGame()
	{
		// Makes sure a client code exists in prefs; the returned code is not needed here.
		CheckClientCode();

		// Each initialization starts in Donut Mode 1, whatever mode was last selected.
		selectedMode = EnumHelpers.GameplayModes.DonutMode_1;
		player = Player.Load();
		playerExtra = PlayerExtra.Load();

		// One-time balance check: while the flag is unset, a balance above 7000 drops to 100, is
		// saved, and initial data is requested again. For example, 7001 becomes 100 but 7000 is
		// kept. The flag is set right after, whatever the balance was.
		if (!ObscuredPrefs.GetBool(EnumHelpers.PlayerPrefsPrefixes.CoinCountChecked.ToString(), false))
		{
			if (player.CoinCount > 7000)
			{
				player.CoinCount = 100;
				player.Save();
				WebService_Scripts.WebServices.InitialDataWebServices.GetInitialData();
			}
		}
		ObscuredPrefs.SetBool(EnumHelpers.PlayerPrefsPrefixes.CoinCountChecked.ToString(), true);

		// Older saves with a user id but no token use the id as the token.
		if(!string.IsNullOrEmpty(player.UserId) && string.IsNullOrEmpty(playerExtra.UserToken))
		{
			playerExtra.UserToken = player.UserId;
			playerExtra.Save();
		}

		// Stores the first launch time as text; later launches leave it unchanged.
		if (!PlayerPrefs.HasKey("UserExists"))
			PlayerPrefs.SetString("UserExists", DateTime.Now.ToString());

		Analytics.CustomEvent(string.Format("Build : {0}", Application.version));

		// GetCookieLevelStatus fills both cookie maps here. CheckForDonutLevelsCombine must finish
		// before LoadAllLevels so the merged progress is in place. HandleInitialLoad is started
		// last, after the player data is loaded.
		shopLogs = ShopLog.Load();
		GetCookieLevelStatus();
		allStory = LoadStory();
		CheckForDonutLevelsCombine();
		LoadAllLevels();
		isMute = ObscuredPrefs.GetBool("isMute", false);
		StartCoroutine(HandleInitialLoad());
	}

	/// <summary>
	/// Logs the cookie reward for list indices 499 to 519 (21 levels) and their total. The list
	/// needs at least 520 levels or the indexer throws.
	/// </summary>
	private void CalculateCookiesTest()
	{
		int totalReward = 0;
		string result = string.Empty;
		for (int i = 499; i < 520; i++)
		{
			CookieLevel level = allCookieFaLevels[i];
			// Reward is the total letters across all answers divided by 6, rounded up. Answers of
			// 3, 4 and 5 letters (12 letters) give 2; 13 letters give 3. The cast to decimal keeps
			// integer division from rounding down before Ceiling.
			int levelReward = (int)System.Math.Ceiling((decimal)level.Answers.Sum(a => a.Length) / 6);

			result += "Cookie Reward For Level " + level.LevelNumber + ": " + levelReward + "\r\n";


			totalReward += levelReward;

		}

		result += "Total Cookie Reward: " + totalReward;
		Debug.Log(result);
	}

	/// <summary>
	/// Returns the stored client code. If none is stored, it creates a random 10-character
	/// alphanumeric code, saves it and returns it.
	/// </summary>
	public string CheckClientCode()
	{
		string temp = ObscuredPrefs.GetString(EnumHelpers.PlayerPrefsPrefixes.ClientCode.ToString(), string.Empty);
		if(temp == string.Empty)
		{
			temp = StringHelpers.GenerateRandomAlphanumericString(10);
			ObscuredPrefs.SetString(EnumHelpers.PlayerPrefsPrefixes.ClientCode.ToString(), temp);
		}
		return temp;
	}

	public IEnumerator HandleInitialLoad()
	{
		// The zero-second wait makes the coroutine yield, so the network calls below run after
		// Awake has returned.
		yield return new WaitForSeconds(0f);
		// No user name starts an automatic sign-up that fetches initial data afterwards. A user
		// name without a token asks only for a token. With both present, it goes straight to
		// initial data.
		if (string.IsNullOrEmpty(player.UserName))
		{
			RegisterWebServices.AfterSignUpAction = EnumHelpers.AfterSignUpAction.GetInitialData;
			RegisterWebServices.AutoSignup();
		}
		else if(string.IsNullOrEmpty(playerExtra.UserToken))
		{
			RegisterWebServices.GetUserToken();
		}
		else
		{
			WebService_Scripts.WebServices.InitialDataWebServices.GetInitialData();
		}
	}

	#region Load All Levels
	/// <summary>
	/// Saves each mode's language, forces all four modes to Persian and loads the lists. It then
	/// restores the saved languages and rewrites the paths again. The player is not saved in
	/// between, so the temporary Persian setting is not stored.
	/// </summary>
	public void LoadAllLevels()
	{
		var donut1Lang = player.DonutMode1Lang;
		var donut2Lang = player.DonutMode2Lang;
		var bonzaLang = player.BonzaModeLang;
		var cookieLang = player.CookieModeLang;

		player.DonutMode1Lang = EnumHelpers.Lang.Fa;
		player.DonutMode2Lang = EnumHelpers.Lang.Fa;
		player.BonzaModeLang = EnumHelpers.Lang.Fa;
		player.CookieModeLang = EnumHelpers.Lang.Fa;

		// Must run after the languages are forced, or the paths would still point at the player's
		// chosen language.
		SetFilePaths();

		// Donut Mode 1

		allFaPatterns = LoadPatterns(EnumHelpers.GameplayModes.DonutMode_1);
		allDonut1FaLevels = LoadDonutLevels(EnumHelpers.GameplayModes.DonutMode_1);
		allDonut2FaLevels = LoadDonutLevels(EnumHelpers.GameplayModes.DonutMode_2);


		// BonzaMode
		allBonzaFaLevels = LoadBonzaLevels();


		// CookieMode
		allCookieFaLevels = LoadCookieLevels();

		// Restoring the languages and calling SetFilePaths again leaves later single-mode loads
		// using the player's real choice.
		player.DonutMode1Lang = donut1Lang;
		player.DonutMode2Lang = donut2Lang;
		player.BonzaModeLang = bonzaLang;
		player.CookieModeLang = cookieLang;
		SetFilePaths();
	}
	#endregion

	#region Encryption

	private void SetLevelString()
	{
		string result = string.Empty;
		// Json.NET reads each byte[] from a base64 string in the JSON array.
		levelStrings = JsonConvert.DeserializeObject<List<byte[]>>(levelStringText.text);

		foreach (var item in levelStrings)
		{
			// Each array is read as UTF-16 text (Encoding.Unicode). This local str hides the class
			// field of the same name.
			string str = System.Text.Encoding.Unicode.GetString(item);
			result += str;
		}

		ek = result;
	}

	#endregion

	/// <summary>
	/// One-time merge of Donut 2 Persian progress into Donut 1. It runs only if Donut 1 has at
	/// least 370 completions, Donut 2 has some, and the flag pref is empty. The flag is written
	/// whatever the outcome, so later launches skip it.
	/// </summary>
	void CheckForDonutLevelsCombine()
	{
		string isDonutLevelsCombined = PlayerPrefs.GetString("isDonutLevelsCombined", string.Empty);
		if (player.DonutMode1FaCompletedLevels.Count >= 370 && player.DonutMode2FaCompletedLevels.Count > 0 && string.IsNullOrEmpty(isDonutLevelsCombined))
		{
			// Keeps whichever record goes further past level 370. With 380 Donut 1 and 15 Donut 2,
			// 15 > 10, so Donut 1 is cut to 370 and becomes 385. With 380 and 5, Donut 1 stays at
			// 380. Donut 2 is cleared in both cases.
			if(player.DonutMode2FaCompletedLevels.Count > player.DonutMode1FaCompletedLevels.Count - 370)
			{
				instance.player.DonutMode1FaCompletedLevels.RemoveRange(370, player.DonutMode1FaCompletedLevels.Count - 370);
				instance.player.DonutMode1FaCompletedLevels.AddRange(instance.player.DonutMode2FaCompletedLevels);
			}
			instance.player.DonutMode2FaCompletedLevels.Clear();
			instance.player.Save();
		}
		PlayerPrefs.SetString("isDonutLevelsCombined", "done");
	}

	/// <summary>
	/// OneSignal is set up in Start, after Awake has run.
	/// </summary>
	public void Start()
	{
		InitOneSignal();
	}

	#region Singleton method
	/// <summary>
	/// The first instance is kept across scene loads; any later GameManager destroys its own
	/// GameObject.
	/// </summary>
	private void MakeSingleton()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}

		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Clears the stored tutorial state by writing an empty string.
	/// </summary>
	private void SetTestParameters()
	{
		PlayerPrefs.SetString("tutorialstate", string.Empty);
	}

	private void InitTapligh()
	{
		TaplighInterface.Instance.InitializeTapligh("YOUR_TAPLIGH_TOKEN");
	}

	void InitOneSignal()
	{
		// Starts OneSignal with the app id and opened-notification handler. Notifications that
		// arrive while the app is in focus still show as system notifications.
		OneSignal.StartInit(oneSignalAppId).HandleNotificationOpened(HandleNotificationOpened).EndInit();
		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
	}

	static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{
	}
	#endregion

	#region Set Level File Paths

	/// <summary>
	/// Replace does nothing when the target suffix is missing, so running this twice gives the same
	/// paths. For example, "Levels/donut1-levels-fa" with English selected becomes
	/// "Levels/donut1-levels-en", and stays that way on a second call.
	/// </summary>
	void SetFilePaths()
	{
		//Donut1
		if(instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
		{
			patterns1JsonPath = patterns1JsonPath.Replace("-en", "-fa");
			donut1LevelsJsonPath = donut1LevelsJsonPath.Replace("-en", "-fa");
		}
		else
		{
			patterns1JsonPath = patterns1JsonPath.Replace("-fa", "-en");
			donut1LevelsJsonPath = donut1LevelsJsonPath.Replace("-fa", "-en");
		}

		//Donut2
		if (instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa)
		{
			patterns2JsonPath = patterns2JsonPath.Replace("-en", "-fa");
			donut2LevelsJsonPath = donut2LevelsJsonPath.Replace("-en", "-fa");
		}
		else
		{
			patterns2JsonPath = patterns2JsonPath.Replace("-fa", "-en");
			donut2LevelsJsonPath = donut2LevelsJsonPath.Replace("-fa", "-en");
		}

		if (instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
		{
			bonzaLevelsJsonPath = bonzaLevelsJsonPath.Replace("-en", "-fa");
		}
		else
		{
			bonzaLevelsJsonPath = bonzaLevelsJsonPath.Replace("-fa", "-en");
		}

		if (instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
		{
			cookieLevelsJsonPath = cookieLevelsJsonPath.Replace("-en", "-fa");
		}
		else
		{
			cookieLevelsJsonPath = cookieLevelsJsonPath.Replace("-fa", "-en");
		}
	}
	#endregion

	#region Set UI Elements
	/// <summary>
	/// Refreshes the UI of the active scene through that scene's static script instance, chosen by
	/// scene name. Any other scene is left alone.
	/// </summary>
	public void SetUiElements()
	{
		if (SceneManager.GetActiveScene().name == "MainMenu")
		{
			MainMenuScript.instance.SetUiElements();
		}
		else if (SceneManager.GetActiveScene().name == "Gameplay")
		{
			GeneralGameplayScripts.instance.SetUiElements();
		}
		else if (SceneManager.GetActiveScene().name == "OnlineGameplay")
		{
			OnlineGameplayScripts.instance.SetUiElements();
		}
		else if (SceneManager.GetActiveScene().name == "CookieMode")
		{
			CookieGameplayScripts.instance.SetUiElements();
		}
	}

	#endregion
	

	#region Load Levels From JSON Paths
	/// <summary>
	/// Loads the pattern JSON for Donut 1 or Donut 2 from the current path. Any other mode
	/// deserializes the text of the newly built, empty TextAsset. Resources.Load returns null for a
	/// missing asset, so a missing file fails when .text is read.
	/// </summary>
	public List<Pattern> LoadPatterns(EnumHelpers.GameplayModes mode)
	{
		TextAsset targetFile = new TextAsset();
		if (mode == EnumHelpers.GameplayModes.DonutMode_1)
		{
			targetFile = Resources.Load<TextAsset>(patterns1JsonPath);
		}
		else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
		{
			targetFile = Resources.Load<TextAsset>(patterns2JsonPath);
		}

		return JsonConvert.DeserializeObject<List<Pattern>>(targetFile.text);
	}

	public List<GeneralLevel> LoadDonutLevels(EnumHelpers.GameplayModes mode)
	{
		// Same approach as LoadPatterns: only the two Donut modes pick a resource file.
		TextAsset targetFile = new TextAsset();
		if (mode == EnumHelpers.GameplayModes.DonutMode_1)
		{
			targetFile = Resources.Load<TextAsset>(donut1LevelsJsonPath);
		}
		else if (mode == EnumHelpers.GameplayModes.DonutMode_2)
		{
			targetFile = Resources.Load<TextAsset>(donut2LevelsJsonPath);
		}
		var levels = JsonConvert.DeserializeObject<List<GeneralLevel>>(targetFile.text);


		// Only a Persian ("-fa") file sets a Persian level count; every mode other than Donut 1
		// records its count as the mode 2 level count.
		if (mode == EnumHelpers.GameplayModes.DonutMode_1)
			LevelSelectManager.donut1FaLevelcount = donut1LevelsJsonPath.EndsWith("-fa") ? levels.Count : LevelSelectManager.donut1FaLevelcount;
		else
			LevelSelectManager.donut2FaLevelcount = donut2LevelsJsonPath.EndsWith("-fa") ? levels.Count : LevelSelectManager.donut2FaLevelcount;
		return levels;
	}

	public List<GeneralLevel> LoadBonzaLevels()
	{
		TextAsset targetFile = Resources.Load<TextAsset>(bonzaLevelsJsonPath);

		var levels = JsonConvert.DeserializeObject<List<GeneralLevel>>(targetFile.text);

		// The Bonza Persian count is updated only when the path ends in "-fa", which is always so
		// during LoadAllLevels.
		LevelSelectManager.bonzaFaLevelcount = bonzaLevelsJsonPath.EndsWith("-fa") ? levels.Count : LevelSelectManager.bonzaFaLevelcount;

		return levels;
	}

	public List<CookieLevel> LoadCookieLevels()
	{
		TextAsset targetFile = Resources.Load<TextAsset>(cookieLevelsJsonPath);

		var levels = JsonConvert.DeserializeObject<List<CookieLevel>>(targetFile.text);
		LevelSelectManager.cookieFaLevelcount = cookieLevelsJsonPath.EndsWith("-fa") ? levels.Count : LevelSelectManager.cookieFaLevelcount;

		return levels;
	}

	/// <summary>
	/// The jelly path is never rewritten, so the count is set on every load.
	/// </summary>
	public List<JellyLevel> LoadJellyLevels()
	{
		TextAsset targetFile = Resources.Load<TextAsset>(jellyLevelsJsonPath);

		var levels = JsonConvert.DeserializeObject<List<JellyLevel>>(targetFile.text);
		LevelSelectManager.jellyFaLevelcount = levels.Count;

		return levels;
	}

	public List<StoryNode> LoadStory()
	{
		TextAsset targetFile = Resources.Load<TextAsset>(storyJsonPath);

		return JsonConvert.DeserializeObject<List<StoryNode>>(targetFile.text);
	}

	/// <summary>
	/// Online levels use the same CookieLevel shape as cookie mode.
	/// </summary>
	public List<CookieLevel> LoadOnlineLevels()
	{
		TextAsset targetFile = Resources.Load<TextAsset>(onlineLevelsJsonPath);

		return JsonConvert.DeserializeObject<List<CookieLevel>>(targetFile.text);
	}
	#endregion
	
	#region Change Language Functions

	/// <summary>
	/// Swaps the given mode's language between Fa and En, rewrites the paths and saves the player.
	/// Other modes change nothing but still rewrite paths and save. The cached level lists are not
	/// reloaded.
	/// </summary>
	public void ChangeLanguage(EnumHelpers.GameplayModes gameMode)
	{
		switch (gameMode)
		{
			case EnumHelpers.GameplayModes.DonutMode_1:
				instance.player.DonutMode1Lang = (instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa) ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
				break;
			case EnumHelpers.GameplayModes.DonutMode_2:
				instance.player.DonutMode2Lang = (instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa) ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
				break;
			case EnumHelpers.GameplayModes.BonzaMode:
				instance.player.BonzaModeLang = (instance.player.BonzaModeLang == EnumHelpers.Lang.Fa) ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
				break;
			case EnumHelpers.GameplayModes.CookieMode:
				instance.player.CookieModeLang = (instance.player.CookieModeLang == EnumHelpers.Lang.Fa) ? EnumHelpers.Lang.En : EnumHelpers.Lang.Fa;
				break;
		}
		SetFilePaths();
		player.Save();
	}

	#endregion

	#region Unlock Level Functions
	/// <summary>
	/// Returns false when the mode is open. Donut 1 Persian opens with 200+ cookie Persian
	/// completions, its unlock flag, or any Donut 1 Persian progress. The English modes open after
	/// more than 30 Persian completions of the same mode, so 30 keeps them locked and 31 opens
	/// them.
	/// </summary>
	public bool isModeLocked(EnumHelpers.GameplayModes gameMode)
	{
		int levelLimitToUnlock = 30;
		if (gameMode == EnumHelpers.GameplayModes.DonutMode_1)
		{
			if(instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
			{
				if (instance.player.CookieModeFaCompletedLevels.Count >= 200 || instance.player.isDonut1_Fa_Unlocked || instance.player.DonutMode1FaCompletedLevels.Count > 0)
				{
					return false;
				}
			}
			else
			{
				if (instance.player.DonutMode1FaCompletedLevels.Count > levelLimitToUnlock || instance.player.isDonut1_En_Unlocked || instance.player.DonutMode1EnCompletedLevels.Count > 0)
				{
					return false;
				}
			}
		}
		else if (gameMode == EnumHelpers.GameplayModes.DonutMode_2)
		{
			// Donut 2 is always open.
			return false;
		}
		else if (gameMode == EnumHelpers.GameplayModes.BonzaMode)
		{
			if (instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
			{
				// Bonza Persian also opens with 300+ Donut 1 Persian completions.
				if (instance.player.DonutMode1FaCompletedLevels.Count >= 300 || instance.player.isBonza_Fa_Unlocked || instance.player.BonzaModeFaCompletedLevels.Count > 0)
				{
					return false;
				}
			}
			else
			{
				if (instance.player.BonzaModeFaCompletedLevels.Count > levelLimitToUnlock || instance.player.isBonza_En_Unlocked || instance.player.BonzaModeEnCompletedLevels.Count > 0)
				{
					return false;
				}
			}
		}
		else if (gameMode == EnumHelpers.GameplayModes.CookieMode)
		{
			if (instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
			{
				// Cookie Persian is always open.
				return false;
			}
			else
			{
				if (instance.player.CookieModeFaCompletedLevels.Count > levelLimitToUnlock || instance.player.isCookie_En_Unlocked || instance.player.CookieModeEnCompletedLevels.Count > 0)
				{
					return false;
				}
			}
		}
		else if (gameMode == EnumHelpers.GameplayModes.JellyMode)
		{
			// Jelly stays locked while the "currentEpisode" pref is 0 or missing.
			if(PlayerPrefs.GetInt("currentEpisode", 0) == 0)
			{
				return true;
			}

			return false;

		}
		// A mode not matched above, or one whose conditions failed, is locked.
		return true;
	}

	/// <summary>
	/// With fewer coins than the cost, it closes the main menu's stars panel, opens the mini shop
	/// and changes nothing. An equal balance is enough: 500 coins and a cost of 500 unlock the mode
	/// and leave 0.
	/// </summary>
	public void UnlockModeWithCoin(EnumHelpers.GameplayModes gameModeToUnlock, EnumHelpers.Lang languageToUnlock, int coinNeededToUnlock)
	{
		if (instance.player.CoinCount < coinNeededToUnlock)
		{
			MainMenuScript.instance.CloseNotEnoughStarsPanel();
			QuickShopScript.instance.ShowMiniShopPopup();
			return;
		}
		instance.PlayTapClip();
		if(gameModeToUnlock == EnumHelpers.GameplayModes.DonutMode_1)
		{
			if(languageToUnlock == EnumHelpers.Lang.Fa)
			{
				player.isDonut1_Fa_Unlocked = true;
			}
			else
			{
				player.isDonut1_En_Unlocked = true;
			}
			
		}
		else if (gameModeToUnlock == EnumHelpers.GameplayModes.DonutMode_2)
		{
			if (languageToUnlock == EnumHelpers.Lang.Fa)
			{
				player.isDonut2_Fa_Unlocked = true;
			}
			else
			{
				player.isDonut2_En_Unlocked = true;
			}
		}
		else if (gameModeToUnlock == EnumHelpers.GameplayModes.BonzaMode)
		{
			if (languageToUnlock == EnumHelpers.Lang.Fa)
			{
				player.isBonza_Fa_Unlocked = true;
			}
			else
			{
				player.isBonza_En_Unlocked = true;
			}
		}
		else if (gameModeToUnlock == EnumHelpers.GameplayModes.CookieMode)
		{
			if (languageToUnlock == EnumHelpers.Lang.Fa)
			{
				player.isCookie_Fa_Unlocked = true;
			}
			else
			{
				player.isCookie_En_Unlocked = true;
			}
		}
		// The cost is taken only after the flag is set; saving and refreshing the UI follow.
		instance.player.CoinCount -= coinNeededToUnlock;
		instance.player.Save();
		instance.SetUiElements();
	}

	#endregion

	/// <summary>
	/// Subtracts the cost, saves the player and refreshes the active scene's UI.
	/// </summary>
	public void DeductCoins(int cost)
	{
		player.CoinCount = player.CoinCount - cost;
		player.Save();
		SetUiElements();
	}
	#region AudioClips

	/// <summary>
	/// Each Play...Clip method passes one inspector-set clip to PlaySound.
	/// </summary>
	public void PlayTapClip()
	{
		PlaySound(tapClip);
	}
	public void PlayLevelFinishClip()
	{
		PlaySound(levelFinishClip);
	}
	public void PlayGetCoinClip()
	{
		PlaySound(getCoinClip);
	}
	public void PlayFailClip()
	{
		PlaySound(failClip);
	}
	public void PlayWheelWinClip()
	{
		PlaySound(wheelWin);
	}
	public void PlayWheelRotateClip()
	{
		PlaySound(wheelRotate);
	}
	public void PlayWordFoundClip()
	{
		PlaySound(wordFoundClip);
	}

	public void PlayCookieRevealWordClip()
	{
		PlaySound(cookie_revealWord);
	}
	public void PlayCookieChooseCookieClip()
	{
		PlaySound(cookie_chooseCookie);
	}
	public void PlayCookieShuffleClip()
	{
		PlaySound(cookie_shuffle);
	}
	public void PlayCookieWrongWordClip()
	{
		PlaySound(cookie_WrongWord);
	}
	public void PlayCookieDuplicateWordClip()
	{
		PlaySound(cookie_duplicateWord);
	}
	public void PlayCookieDummyWordFoundClip()
	{
		PlaySound(cookie_dummyWordFound);
	}

	public void PlayDonutHelpClip()
	{
		PlaySound(donut_Help);
	}
	public void PlayDonutChooseTileClip()
	{
		PlaySound(donut_chooseTile);
	}
	public void PlayDonutSwapTilesClip()
	{
		PlaySound(donut_swipeTiles);
	}

	public void PlaySkipDialogClip()
	{
		PlaySound(skipDialog);
	}

	public void PlayNotEnoughCoinClip()
	{
		PlaySound(notEnoughCoins);
	}

	public void PlayUnlockLevelClip()
	{
		PlaySound(unlockLevel);
	}

	/// <summary>
	/// Uses the AudioSource on this GameObject. PlayOneShot lets several clips overlap on that one
	/// source.
	/// </summary>
	public void PlaySound(AudioClip clip)
	{
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
	#endregion

	#region Cookie Level Status
	/// <summary>
	/// Reads both cookie status maps from obscured prefs as JSON. A missing or empty value gives an
	/// empty map, so both maps are non-null afterwards.
	/// </summary>
	public void GetCookieLevelStatus()
	{
		string cookieLevelStatusString = ObscuredPrefs.GetString("cookieFaLevelStatus");
		if (!string.IsNullOrEmpty(cookieLevelStatusString))
		{
			cookieFaLevelStatus = JsonConvert.DeserializeObject<Dictionary<int, bool>>(cookieLevelStatusString);
		}
		else
		{
			cookieFaLevelStatus = new Dictionary<int, bool>();
		} 
		
		cookieLevelStatusString = ObscuredPrefs.GetString("cookieEnLevelStatus");
		if (!string.IsNullOrEmpty(cookieLevelStatusString))
		{
			cookieEnLevelStatus = JsonConvert.DeserializeObject<Dictionary<int, bool>>(cookieLevelStatusString);
		}
		else
		{
			cookieEnLevelStatus = new Dictionary<int, bool>();
		}
	}

	/// <summary>
	/// The FaEn string ("Fa" or "En") picks that language's status map, and replaces "Fa" in the
	/// key name, which picks the pref key the status is written to.
	/// </summary>
	public void SaveCookieLevelStatus(int levelNumber, bool status, string FaEn)
	{
		// Any value other than "Fa" selects the English map.
		var cookieLevelStatus = FaEn == "Fa" ? cookieFaLevelStatus : cookieEnLevelStatus;
		// Overwrites an existing entry or adds a new one, then writes the whole map back. "En"
		// writes "cookieEnLevelStatus", the key GetCookieLevelStatus reads for English.
		if (cookieLevelStatus.Keys.Contains(levelNumber))
		{
			cookieLevelStatus[levelNumber] = status;
		}
		else
		{
			cookieLevelStatus.Add(levelNumber, status);
		}

		string cookieLevelStatusString = JsonConvert.SerializeObject(cookieLevelStatus);
		string prefKey = "cookieFaLevelStatus".Replace("Fa", FaEn);
		ObscuredPrefs.SetString(prefKey, cookieLevelStatusString);
	}
	#endregion

	/// <summary>
	/// True when the completed count for the selected mode and selectedLang equals levelNumber. For
	/// example, 12 completions and levelNumber 12 return true. Modes other than these four return
	/// false.
	/// </summary>
	public bool IsLastLevel(int levelNumber)
	{
		if (selectedMode == EnumHelpers.GameplayModes.DonutMode_1)
		{
			if (selectedLang == EnumHelpers.Lang.Fa)
			{
				if (instance.player.DonutMode1FaCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
			else
			{
				if (instance.player.DonutMode1EnCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
		}
		else if (selectedMode == EnumHelpers.GameplayModes.DonutMode_2)
		{
			if (selectedLang == EnumHelpers.Lang.Fa)
			{
				if (instance.player.DonutMode2FaCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
			else
			{
				if (instance.player.DonutMode2EnCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
		}
		else if (selectedMode == EnumHelpers.GameplayModes.BonzaMode)
		{
			if (selectedLang == EnumHelpers.Lang.Fa)
			{
				if (instance.player.BonzaModeFaCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
			else
			{
				if (instance.player.BonzaModeEnCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
		}
		else if (selectedMode == EnumHelpers.GameplayModes.CookieMode)
		{
			if (selectedLang == EnumHelpers.Lang.Fa)
			{
				if (instance.player.CookieModeFaCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
			else
			{
				if (instance.player.CookieModeEnCompletedLevels.Count == levelNumber)
				{
					return true;
				}
			}
		}

		return false;
	}

	public void HandleForceUpdate()
	{
	}

	/// <summary>
	/// Joins the last id of each non-empty completed list in a fixed order, with ";" between them.
	/// Donut 1 Persian ending in "f01x" and cookie Persian ending in "f04y" give "f01x;f04y". If
	/// every list is empty, the result is an empty string.
	/// </summary>
	public string GetLastStagesIds()
	{
		string result = string.Empty;

		result += player.DonutMode1FaCompletedLevels.Count != 0 ? player.DonutMode1FaCompletedLevels.Last() + ";" : string.Empty;
		result += player.DonutMode1EnCompletedLevels.Count != 0 ? player.DonutMode1EnCompletedLevels.Last() + ";" : string.Empty;
		result += player.DonutMode2FaCompletedLevels.Count != 0 ? player.DonutMode2FaCompletedLevels.Last() + ";" : string.Empty;
		result += player.DonutMode2EnCompletedLevels.Count != 0 ? player.DonutMode2EnCompletedLevels.Last() + ";" : string.Empty;
		result += player.CookieModeFaCompletedLevels.Count != 0 ? player.CookieModeFaCompletedLevels.Last() + ";" : string.Empty;
		result += player.CookieModeEnCompletedLevels.Count != 0 ? player.CookieModeEnCompletedLevels.Last() + ";" : string.Empty;
		result += player.BonzaModeFaCompletedLevels.Count != 0 ? player.BonzaModeFaCompletedLevels.Last() + ";" : string.Empty;
		result += player.BonzaModeEnCompletedLevels.Count != 0 ? player.BonzaModeEnCompletedLevels.Last() + ";" : string.Empty;
		
		if (result.Length > 0)
		{
			// Removes the trailing separator added after the last id.
			result = result.Remove(result.Length - 1);
		}

		return result;
	}

	/// <summary>
	/// Rebuilds progress from a string made by GetLastStagesIds. All eight lists are cleared first;
	/// the player is not saved here.
	/// </summary>
	public void SetLastStagesIds(string lastStages)
	{
		player.DonutMode1FaCompletedLevels.Clear();
		player.DonutMode1EnCompletedLevels.Clear();
		player.DonutMode2FaCompletedLevels.Clear();
		player.DonutMode2EnCompletedLevels.Clear();
		player.CookieModeFaCompletedLevels.Clear();
		player.CookieModeEnCompletedLevels.Clear();
		player.BonzaModeFaCompletedLevels.Clear();
		player.BonzaModeEnCompletedLevels.Clear();
		int index = 0;
		foreach (string stage in lastStages.Split(';'))
		{
			string foundLevelId = stage;
			// The id prefix chooses the list. For each id, every level from the start up to and
			// including the matching one is added, so a match at index 4 adds five ids. An index
			// of -1 adds nothing, and unknown prefixes, including the empty piece from splitting
			// "", are skipped.
			if (stage.StartsWith("f01") || stage.StartsWith("f03"))
			{
				index = allDonut1FaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.DonutMode1FaCompletedLevels.Add(allDonut1FaLevels[i].LevelId);
				}
			}
			else if (stage.StartsWith("f02"))
			{
				index = allBonzaFaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.BonzaModeFaCompletedLevels.Add(allBonzaFaLevels[i].LevelId);
				}
			}
			else if (stage.StartsWith("f04"))
			{
				index = allCookieFaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.CookieModeFaCompletedLevels.Add(allCookieFaLevels[i].LevelId);
				}
			}
			else if (stage.StartsWith("e01"))
			{
				// English progress is rebuilt from the Persian level lists, using their level ids.
				index = allDonut1FaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.DonutMode1EnCompletedLevels.Add(allDonut1FaLevels[i].LevelId);
				}
			}
			else if (stage.StartsWith("e02"))
			{
				index = allBonzaFaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.BonzaModeEnCompletedLevels.Add(allBonzaFaLevels[i].LevelId);
				}
			}
			else if (stage.StartsWith("e04"))
			{
				index = allCookieFaLevels.IndexOf(l => l.LevelId == foundLevelId);
				for (int i = 0; i < index + 1; i++)
				{
					player.CookieModeEnCompletedLevels.Add(allCookieFaLevels[i].LevelId);
				}
			}
		}

	}

	/// <summary>
	/// Sums six completed lists; the two Donut 2 lists are not counted.
	/// </summary>
	public int GetAllLevelsPassedCount()
	{
		int result = 0;
		result += player.DonutMode1FaCompletedLevels.Count;
		result += player.DonutMode1EnCompletedLevels.Count;
		result += player.CookieModeFaCompletedLevels.Count;
		result += player.CookieModeEnCompletedLevels.Count;
		result += player.BonzaModeFaCompletedLevels.Count;
		result += player.BonzaModeEnCompletedLevels.Count;
		return result;
	}

	/// <summary>
	/// Wipes both prefs stores and runs InitializeGame again, which builds fresh defaults and
	/// starts the sign-up or data requests again. It then loads the splash scene without blocking.
	/// </summary>
	public void ResetGame()
	{
		PlayerPrefs.DeleteAll();
		ObscuredPrefs.DeleteAll();
		InitializeGame();
		SceneManager.LoadSceneAsync("SplashScreen");
	}
	/// <summary>
	/// Static, so ResetGame does not reset it.
	/// </summary>
	public static bool isBazaarVerificationNeeded = true;
}
