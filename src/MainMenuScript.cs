using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
	public Vector3 leaderboardTabPosition;	//leaderboard Tab position is received from inspector

	public Vector3 homeTabPosition;			//home Tab position is received from inspector

	public Vector3 shopTabPosition;			//shop Tab position is received from inspector

	public Sprite HomeButtonOn;			//icon for home tab button in on state

	public Sprite HomeButtonOff;			//icon for home tab button in off state

	public Sprite ShopButtonOn;            //icon for shop tab button in on state

	public Sprite ShopButtonOff;            //icon for shop tab button in off state

	public Sprite ShopButtonGlow;            //icon for shop tab button in glowing state

	public Sprite LeaderboardButtonOn;            //icon for leaderboard tab button in on state

	public Sprite LeaderboardButtonOff;			//icon for leaderboard tab button in off state

	public Button homeButton;			//reference to home tab button

	public Button shopButton;			//reference to shop tab button

	public Button leaderboardButton;			//reference to leaderboard tab button

	public Button donut1LangButton;

	public Button donut2LangButton;

	public Button bonzaLangButton;

	public Button cookieLangButton;

	public Sprite Lang_Fa_Sprite;

	public Sprite Lang_En_Sprite;

	public GameObject starBox_Donut_1;	//reference to starbox of donut mode 1

	public GameObject starBox_Donut_2;	//reference to starbox of donut mode 2

	public GameObject starBox_Bonza;		//reference to starbox of bonza mode

	public GameObject starBox_Cookie;    //reference to starbox of cookie mode

	public GameObject progressFill_Donut_1;	//reference to ProgressFill object of mode donut 1 - in mode select panel

	public GameObject progressFill_Donut_2;	//reference to ProgressFill object of mode donut 2 - in mode select panel

	public GameObject progressFill_Bonza;	//reference to ProgressFill object of mode bonza - in mode select panel

	public GameObject progressFill_Cookie;

	public Text donut1Progress_Text;		//text of the progress percentage for the mode donut 1

	public Text donut2Progress_Text;		//text of the progress percentage for the mode donut 2

	public Text bonzaProgress_Text;		//text of the progress percentage for the mode bonza

	public Text cookieProgress_Text;

	public Text donut1StarCount_Text;		//text of the star count for the mode donut 1

	public Text donut2StarCount_Text;		//text of the star count for the mode donut 2

	public Text bonzaStarCount_Text;		//text of the star count for the mode bonza

	public Text cookieStarCount_Text;

	public GameObject notEnoughStarsPanel;	//reference to "not enought stars panel"

	public Text notEnoughStarsText;		//text of the "not enought stars panel"

	public Button unlockModeButton;		//reference to unlock button on "not enought stars panel"

	public Text unlockModeButton_Text;	//text of the unlock button on "not enought stars panel"

	public Text txtCoinCount;			//text of the player's coin count

	public Text txtStarCount;

	public GameObject topStarBox;			//reference to starbox in the upper panel of the mode select

	public GameObject mainMenu;			//reference to main menu panel

	public GameObject modeSelect;			//reference to mode select panel

	EnumHelpers.GameplayModes gameModeToUnlock;

	EnumHelpers.Lang languageToUnlock;

	public GameObject loadingPanel;		//reference to "loading..." panel -> shows during loading of a scene

	public GameObject signupPopup;			//reference to signup popup

	public GameObject loginPopup;			//reference to login popup

	public Sprite soundOn;				//icon for sound button in on state

	public Sprite soundOff;				//icon for sound button in off state

	public Button soundButton;			//reference to sound button

	public Button cafebazaarCommentButton;

	public GameObject shopButtonGlowMask;

	public GameObject callToActionShop;

	public Text callToActionShopText;

	public GameObject levelSelectPanel;	//reference to "level select" panel

	public GameObject leaderboardPopup;	//reference to "leaderboard" panel

	public Text tabloValuesText;			//text of the tablo values - in the leaderboard

	public Text coinNeededButtonText;		//refrence to the button showing number of coin needed to unlock a mode

	public GameObject onlineMenu;			//reference to "onlineMenu" panel

	//used for singleton. allows other scripts/objects to access this script class easily
	public static MainMenuScript instance = null;

	//gameState..
	public static bool ShowReferralEntryPopup;

	bool quitTrigger;

	public int donut1StarCount;			//stores the star count of the player in the donut 1 mode

	public int donut2StarCount;			//stores the star count of the player in the donut 2 mode

	public int bonzaStarCount;			//stores the star count of the player in the bonza mode

	public int cookieStarCount;

	public float duration = 0.2f;			//duration of the animation from one tab to another tab

	public Tab currentTab = Tab.Home;		//tab that is shown currently on the screen by default the current tab is home
	public float fullProgressDistance = 1.49f;

	int coinNeededToUnlock = 2000;	//default coin needed to unlock a mode


	//comment: set the instance on the awake. On the next line, which is actually the first line after this one we check if the instance has been initialized
	public void Awake ()
	{
		//check if instance is already initialized. if no, then initialize it
		if (instance == null)
			instance = this;
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// if main menu is active, trigger quit
			if (mainMenu.activeInHierarchy)
			{
				// if quit trigger is already active, quit the game
				if (quitTrigger)
					Application.Quit();
				// otherwise, activate quit trigger
				else
				{
					AndroidDialogAndToastBinding.instance.toastLong("برای خروج دوبار دکمه back را بزنید");
					// The second back press must come within the 2 seconds TriggerQuit waits
					// before it clears this flag.
					quitTrigger = true;
					StartCoroutine(TriggerQuit());
				}

			}
			// otherwise, go back to the main menu
			else
			{
				// Back from any screen but the main menu returns to it.
				CloseModeSelect();
			}
		}

		// test coin
		if (Input.GetKeyDown(KeyCode.Q))
		{
			GameManager.instance.player.CoinCount += 1000;
			GameManager.instance.player.Save();
		}


		// enter referral code
		if (ShowReferralEntryPopup)
		{
			// The flag is cleared before the popup is shown, so one request opens one popup.
			ShowReferralEntryPopup = false;
			PopupManager.instance.ShowReferralEntryPopup();
		}
	}

	public IEnumerator TriggerQuit()
	{
		yield return new WaitForSeconds(2);
		quitTrigger = false;
	}

	void Start()
	{
		TutorialScript.instance.CheckForTutorialMainMenu();
		cafebazaarCommentButton.gameObject.SetActive(false);

		SetShopButtonState();

		ShowCallToActionshop();

		GameManager.instance.SetUiElements();
		if (GameManager.instance.backToLevelSelect)
		{
			// When returning from gameplay, mode select is reopened for the last mode, and the
			// flag is cleared so later loads start at home.
			mainMenu.SetActive(false);
			modeSelect.SetActive(true);
			SelectMode(GameManager.instance.selectedMode.ToString());
			GameManager.instance.backToLevelSelect = false;
		}

		if (GameManager.instance.isMute)
		{
			MuteAllSounds();
		}
		else
		{
			UnMuteAllSounds();
		}
	}

	public void SetTabloValues()
	{
		tabloValuesText.text = string.Empty;
		// leaderboard reports retrieved
		if (WebService_Scripts.WebServices.LeaderboardWebServices.result.Leaderboard == null)
		{
			tabloValuesText.text += "-".faConvert();
			tabloValuesText.text += Environment.NewLine;
		}
		else
		{
			tabloValuesText.text += WebService_Scripts.WebServices.LeaderboardWebServices.result.Leaderboard.UserRank.ToString().faConvert();
			tabloValuesText.text += Environment.NewLine;
		}
		tabloValuesText.text += GameManager.instance.GetAllLevelsPassedCount().ToString().faConvert();
		tabloValuesText.text += Environment.NewLine;
		tabloValuesText.text += GameManager.instance.player.BaghlavaCount.ToString().faConvert();
		tabloValuesText.text += Environment.NewLine;
		// get least time
		tabloValuesText.text += "0".faConvert();
		tabloValuesText.text += Environment.NewLine;
		// get top score
		tabloValuesText.text += "0".faConvert();
		tabloValuesText.text += Environment.NewLine;
	}

	public void OnPointerDownPlay()		//called when user wants to play		
	{
		SwipeMenuScript.instance.DisableDragMenu();
		mainMenu.SetActive(false);
		modeSelect.SetActive(true);
		GameManager.instance.PlayTapClip();

		TutorialScript.instance.CheckForDonutLevelsCombinedAlert(); 
	}

	public IEnumerator LoadScene(string sceneName)
	{
		loadingPanel.SetActive(true);
		yield return SceneManager.LoadSceneAsync(sceneName);
	}

	public void LeaderBoardButtonClicked()		//called when ever user wants to go to leaderboard tab
	{
		GoToTab(leaderboardTabPosition, Tab.Leaderboard);
		GameManager.instance.PlayTapClip();
	}

	public void ShopButtonClicked()			//called when ever user wants to go to shop tab
	{
		GoToTab(shopTabPosition, Tab.Shop);
		GameManager.instance.PlayTapClip();
	}

	public void HomeButtonClicked()			//called when ever user wants to go to home tab
	{
		GoToTab(homeTabPosition, Tab.Home);
		GameManager.instance.PlayTapClip();
	}

	//method for doing the animation of camera moving from one tab to another
	//input: tabPosition: the exact position of the tab, tab: the tab that we want to move to
	public void GoToTab(Vector3 tabPosition, Tab tab)
	{
		shopButtonGlowMask.SetActive(false);
		// The tween reads and writes Camera.main each frame. The tab switch is a camera move, so
		// panels stay in place.
		DOTween.To(() => Camera.main.transform.position, x => Camera.main.transform.position = x, tabPosition, duration).SetEase(Ease.Linear);		//animation of camera for moving to tabPosition
		// The tab is recorded right away, not when the tween ends, so the branches below style the
		// target tab.
		currentTab = tab;		//record the tab that we want to move to in a variable called current tab for future possible uses
		// The z of 65 differs from normalScale's z of 1. For a flat UI button only x and y are
		// visible.
		var smallScale = new Vector3(0.65f, 0.65f, 65f);
		var normalScale = new Vector3(0.8f, 0.8f, 1f);
		if (currentTab == Tab.Home)
		{
			homeButton.image.sprite = HomeButtonOn;
			SetShopButtonState();
			leaderboardButton.image.sprite = LeaderboardButtonOff;
			homeButton.transform.DOScale(normalScale, duration);
			shopButton.transform.DOScale(smallScale, duration);
			leaderboardButton.transform.DOScale(smallScale, duration);
		}
		else if (currentTab == Tab.Shop)
		{
			homeButton.image.sprite = HomeButtonOff;
			shopButton.image.sprite = ShopButtonOn;
			leaderboardButton.image.sprite = LeaderboardButtonOff;
			homeButton.transform.DOScale(smallScale, duration);
			shopButton.transform.DOScale(normalScale, duration);
			leaderboardButton.transform.DOScale(smallScale, duration);
			// The spider is only hidden when the tutorial is not at its shop prompt.
			if (PlayerPrefs.GetString("tutorialstate") != "promptShop") 
			{
				SpiderScript.instance.ShowSpider(false);
			}
		}
		else if (currentTab == Tab.Leaderboard)
		{
			homeButton.image.sprite = HomeButtonOff;
			SetShopButtonState();
			leaderboardButton.image.sprite = LeaderboardButtonOn;
			homeButton.transform.DOScale(smallScale, duration);
			shopButton.transform.DOScale(smallScale, duration);
			leaderboardButton.transform.DOScale(normalScale, duration);
			// A username starting with "User@", or an empty one, leads to signup instead of the
			// leaderboard. A null UserName would throw here.
			if (GameManager.instance.player.UserName.StartsWith("User@") || GameManager.instance.player.UserName == string.Empty)
			{
				signupPopup.SetActive(true);
				loginPopup.SetActive(false);
			}
			else
			{
				leaderboardPopup.SetActive(true);
			}
		}
	}

	public void SetShopButtonState()
	{
		OfferScript.GetCurrentOffer();
		// The shop button glows while either a spider event or a current offer is active.
		// GetCurrentOffer is called first so currentOffer is filled in before it is read.
		if (SpiderScript.instance.IsSpideyTime() || !string.IsNullOrEmpty(OfferScript.currentOffer))
		{
			shopButton.image.sprite = ShopButtonGlow;
			shopButtonGlowMask.SetActive(true);
		}
		else
		{
			shopButton.image.sprite = ShopButtonOff;
			shopButtonGlowMask.SetActive(false);
		}
	}

	//when ever user wants to change a language.
	//input: gameModeString: selected gameplay mode
	public void ChangeLanguage(string gameModeString)
	{
		// Enum.Parse throws on any string that does not exactly match a GameplayModes name.
		EnumHelpers.GameplayModes modeType = (EnumHelpers.GameplayModes)Enum.Parse(typeof(EnumHelpers.GameplayModes), gameModeString);
		GameManager.instance.ChangeLanguage(modeType);
		SetLangButtons();
		SetStars();
		GameManager.instance.PlayTapClip();
	}

	//set sprites and text for language buttons based on current selection
	public void SetLangButtons()
	{
		donut1LangButton.image.sprite = GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa ? Lang_Fa_Sprite : Lang_En_Sprite;
		donut2LangButton.image.sprite = GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa ? Lang_Fa_Sprite : Lang_En_Sprite;
		bonzaLangButton.image.sprite = GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa ? Lang_Fa_Sprite : Lang_En_Sprite;
		cookieLangButton.image.sprite = GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa ? Lang_Fa_Sprite : Lang_En_Sprite;
	}

	//set the ui elements based on current game settings and player data
	public void SetUiElements()
	{
		txtCoinCount.text = GameManager.instance.player.CoinCount.ToString();
		txtStarCount.text = StarScripts.totalStars().ToString();

		if (GameManager.instance.isMute)
		{
			soundButton.GetComponent<Image>().sprite = soundOff;
		}
		else
		{
			soundButton.GetComponent<Image>().sprite = soundOn;
		}

	    SetTabloValues();
	}

	//give animation to coin increment.
	//input: increasedCoins: how much to add to the coinCount, duartion: how long the animation should last
	public IEnumerator IncrementCoins(int increasedCoins, float duration)
	{
		txtCoinCount.transform.DOScale(new Vector3(3f, 3, 3), 0.2f);
		GameManager.instance.PlayGetCoinClip();
		// Coins are added and saved at once; only the scale-up and scale-down back to 2 are
		// delayed by half a second. The duration parameter is not used.
		GameManager.instance.player.CoinCount += increasedCoins;
		GameManager.instance.SetUiElements();
		GameManager.instance.player.Save();
		yield return new WaitForSeconds(0.5f);
		txtCoinCount.transform.DOScale(new Vector3(2, 2, 2), 0.2f);
	}

	//method to select game mode
	//input: gameModeString: game mode we want to select
	public void SelectMode(string gameModeString)		//called when gameMode select button is pressed
	{
		EnumHelpers.GameplayModes modeType = (EnumHelpers.GameplayModes)Enum.Parse(typeof(EnumHelpers.GameplayModes), gameModeString);
		if (modeType == EnumHelpers.GameplayModes.JellyMode)
		{
			//for testing original levels
			if (PlayerPrefs.GetInt("currentEpisode", 0) > 0)
			{
				GameManager.instance.selectedMode = modeType;
				GameManager.instance.PlayTapClip();
				levelSelectPanel.SetActive(true);
			}
		}
		else
		{
			// is game mode locked?
			var isLocked = GameManager.instance.isModeLocked(modeType);
			// no need for defining a string by default
			var notAvailableText = string.Empty;

			// used for resetting mode languange in case of coin unlock 
			//is mode locked?
			if (isLocked)
			{
				// default langauge
				languageToUnlock = EnumHelpers.Lang.Fa;
				// default coin needed, for the modes that set no price of their own
				coinNeededToUnlock = 2000;
				gameModeToUnlock = modeType;
				// retrieve language for current mode from player data
				if (modeType == EnumHelpers.GameplayModes.DonutMode_1)
				{
					languageToUnlock = GameManager.instance.player.DonutMode1Lang;
				}
				else if (modeType == EnumHelpers.GameplayModes.DonutMode_2)
				{
					languageToUnlock = GameManager.instance.player.DonutMode2Lang;
				}
				else if (modeType == EnumHelpers.GameplayModes.BonzaMode)
				{
					languageToUnlock = GameManager.instance.player.BonzaModeLang;
				}
				else if (modeType == EnumHelpers.GameplayModes.CookieMode)
				{
					languageToUnlock = GameManager.instance.player.CookieModeLang;
				}

				// if persian mode is locked(this means any english mode is also locked)
				if (languageToUnlock == EnumHelpers.Lang.Fa)
				{
					// if bonza is locked
					if (modeType == EnumHelpers.GameplayModes.BonzaMode)
					{
						notAvailableText = "شما باید 300 مرحله از بخش شیرینی\nرا بازی کنید تا این بخش آزاد شود";
						//set the default coin needed to unlock a mode
						coinNeededToUnlock = 2000;
					}
					// if donut_1 is locked
					if (modeType == EnumHelpers.GameplayModes.DonutMode_1)
					{
						notAvailableText = "شما باید 200 مرحله از بخش مربا\nرا بازی کنید تا این بخش آزاد شود";
						coinNeededToUnlock = 1000;
					}
					// if donut_2 is locked
					else if (modeType == EnumHelpers.GameplayModes.DonutMode_2)
					{
						notAvailableText = "شما باید تمام مراحل بخش شیرینی\nرا بازی کنید تا این بخش آزاد شود";
					}
				}
				// if english mode is locked, persian mode is unlocked
				else
				{
					notAvailableText = "شما باید 30 مرحله فارسی از این بخش\nرا بازی کنید تا بخش انگلیسی آزاد شود";
				}

				ShowNotEnoughStarsPanel(notAvailableText);
			}
			else
			{
				GameManager.instance.selectedMode = modeType;
				GameManager.instance.PlayTapClip();
				levelSelectPanel.SetActive(true);
			}
		}
	}

	//open "not enught stars" panel
	void ShowNotEnoughStarsPanel(string textToShow, bool isButtonActive = true)
	{
		// fa numbers
		coinNeededButtonText.text = string.Format("با {0} سکه بازش میکنم",coinNeededToUnlock).faConvert();
		notEnoughStarsText.text = textToShow.faConvert();	//show the given text
		GameManager.instance.PlayFailClip();
		notEnoughStarsPanel.SetActive(true);			//open the notEnoughStarsPanel
	}

	public void UnlockModeWithCoin()
	{
		GameManager.instance.UnlockModeWithCoin(gameModeToUnlock, languageToUnlock, coinNeededToUnlock);
		// The panel closes and stars refresh no matter what the unlock call does with the coins.
		notEnoughStarsPanel.SetActive(false);
		SetStars();
	}

	//called wwhen the player wants to close the "not enough stars" panel
	public void CloseNotEnoughStarsPanel()
	{
		//make the unlock button active. Next time, user opens this panel, it's better for this button to be active again.
		unlockModeButton.gameObject.SetActive(true);
		notEnoughStarsPanel.SetActive(false);			//close the notenaugh stars panel
		GameManager.instance.PlayTapClip();
	}

	//called when ever player wants to close the mode select panel and go to main menu panel
	public void CloseModeSelect()
	{
		modeSelect.SetActive(false);				//close the mode select panel and
		levelSelectPanel.SetActive(false);		//levelSelect panel
		mainMenu.SetActive(true);					//go to the main menu and
		topStarBox.SetActive(false);
		GameManager.instance.PlayTapClip();
	}

	//set the number of stars that a mode has on the mode select, based on player's game progress
	public void SetStars()
	{
		//calculate star count of donut_1 mode
		if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
			donut1StarCount = StarScripts.CalculateDonut_1_Fa_Stars();
		else if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.En)
			donut1StarCount = StarScripts.CalculateDonut_1_En_Stars();

		//calculate star count of donut_2 mode
		if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa)
			donut2StarCount = StarScripts.CalculateDonut_2_Fa_Stars();
		else if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.En)
			donut2StarCount = StarScripts.CalculateDonut_2_En_Stars();

		//calculate star count of bonza mode
		if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
			bonzaStarCount = StarScripts.CalculateBonza_Fa_Stars();
		else if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.En)
			bonzaStarCount = StarScripts.CalculateBonza_En_Stars();

		//calculate star count of cookie mode
		if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
			cookieStarCount = StarScripts.CalculateCookie_Fa_Stars();
		else if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.En)
			cookieStarCount = StarScripts.CalculateCookie_En_Stars();

		LockScript.instance.SetLocks();
		SetProgressBars();
	}

	//method for changing sprites to enlighten the stars that must be enlightened on the mode select
	//input: starBox: reference to the star box of a specific mode on the mode select
	void SetUiStars(GameObject starBox, int starCount)
	{
		var i = 0;
		// Children are shown in hierarchy order, so the first starCount children light up. A count
		// above the child total shows them all.
		foreach (Transform item in starBox.transform)
		{
			item.gameObject.SetActive(false);
			if (i < starCount)
			{
				item.gameObject.SetActive(true);
				i++;
			}
		}
	}

	//set the progress text of each mode, in the mode select window
	public void SetProgressBars()
	{
		// Every fill is first put back at its empty x before the offsets below are added. Without
		// this reset, each call would push the bars further right.
		progressFill_Donut_1.transform.position = new Vector3(-1.28f, progressFill_Donut_1.transform.position.y, progressFill_Donut_1.transform.position.z);
		progressFill_Donut_2.transform.position = new Vector3(-1.28f, progressFill_Donut_2.transform.position.y, progressFill_Donut_2.transform.position.z);
		progressFill_Bonza.transform.position = new Vector3(-1.28f, progressFill_Bonza.transform.position.y, progressFill_Bonza.transform.position.z);
		progressFill_Cookie.transform.position = new Vector3(-1.28f, progressFill_Cookie.transform.position.y, progressFill_Cookie.transform.position.z);

		//initialize the following variables to zero because if any of them is not calculated
		//in the following "if" and "else if" clauses, the zero value will make the calculations 
		//safe
		var startIndexDonut_1 = 0;
		var nextStarIndexDonut_1 = 0;
		var startIndexDonut_2 = 0;
		var nextStarIndexDonut_2 = 0;
		var startIndexBonza = 0;
		var nextStarIndexBonza = 0;
		var startIndexCookie = 0;
		var nextStarIndexCookie = 0;
		var achievedLevels_Donut_1 = 0;
		var achievedLevels_Donut_2 = 0;
		var achievedLevels_Bonza = 0;
		var achievedLevels_Cookie = 0;

		//for donut1
		//if the donut 1 mode is on its Persian version
		if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.Fa)
		{
			// no stars, no level passed. Otherwise previous calculations
			startIndexDonut_1 = donut1StarCount == 0 ? 0 : StarScripts.Donut1LevelsToStar_Fa[donut1StarCount - 1];
			// When every star is earned there is no next threshold, so the range is forced to one
			// level past the start; this keeps the divisor nonzero and avoids indexing past the
			// end of the list.
			nextStarIndexDonut_1 = donut1StarCount == StarScripts.Donut1LevelsToStar_Fa.Count
				? startIndexDonut_1 + 1
				: StarScripts.Donut1LevelsToStar_Fa[donut1StarCount];

			//calculate the number of achieved levels in this mode 
			achievedLevels_Donut_1 = GameManager.instance.player.DonutMode1FaCompletedLevels.Count - startIndexDonut_1;
		}
		//if the donut 1 mode is on its English version
		else if (GameManager.instance.player.DonutMode1Lang == EnumHelpers.Lang.En)
		{
			startIndexDonut_1 = donut1StarCount == 0 ? 0 : StarScripts.Donut1LevelsToStar_En[donut1StarCount - 1];
			nextStarIndexDonut_1 = donut1StarCount == StarScripts.Donut1LevelsToStar_En.Count
				? startIndexDonut_1 + 1
				: StarScripts.Donut1LevelsToStar_En[donut1StarCount];

			achievedLevels_Donut_1 = GameManager.instance.player.DonutMode1EnCompletedLevels.Count - startIndexDonut_1;
		}

		float moveRight = 0;
		// moveRight and allLevelsInThisRange are reused for the later modes, and each is
		// overwritten before it is read again.
		var allLevelsInThisRange = nextStarIndexDonut_1 - startIndexDonut_1;
		// The float cast keeps the fraction from becoming zero under integer division, and the int
		// cast truncates, so 14 of 15 shows 93%. If the language is neither Fa nor En, the range
		// stays 0 and this divides by zero.
		donut1Progress_Text.text = (int)(((float)achievedLevels_Donut_1 / allLevelsInThisRange) * 100) + "%";
		donut1StarCount_Text.text = donut1StarCount.ToString();
		// The fill slides right by an equal share of fullProgressDistance per achieved level. With
		// the default 1.49 and a range of 15, six levels move it about 0.596.
		moveRight = (fullProgressDistance / allLevelsInThisRange) * achievedLevels_Donut_1;

		// move progress bar for full or percentage
		progressFill_Donut_1.transform.position = new Vector3(progressFill_Donut_1.transform.position.x + moveRight, progressFill_Donut_1.transform.position.y, progressFill_Donut_1.transform.position.z);

		//for donut2
		//if the donut 2 mode is on its Persian version
		if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.Fa)
		{
			// no stars, no level passed. Otherwise previous calculations
			startIndexDonut_2 = donut2StarCount == 0 ? 0 : StarScripts.Donut2LevelsToStar_Fa[donut2StarCount - 1];
			nextStarIndexDonut_2 = donut2StarCount == StarScripts.Donut2LevelsToStar_Fa.Count
				? startIndexDonut_2 + 1
				: StarScripts.Donut2LevelsToStar_Fa[donut2StarCount];

			achievedLevels_Donut_2 = GameManager.instance.player.DonutMode2FaCompletedLevels.Count - startIndexDonut_2;
		}
		//if the donut 2 mode is on its English version
		else if (GameManager.instance.player.DonutMode2Lang == EnumHelpers.Lang.En)
		{
			startIndexDonut_2 = donut2StarCount == 0 ? 0 : StarScripts.Donut2LevelsToStar_En[donut2StarCount - 1];
			nextStarIndexDonut_2 = donut2StarCount == StarScripts.Donut2LevelsToStar_En.Count
				? startIndexDonut_2 + 1
				: StarScripts.Donut2LevelsToStar_En[donut2StarCount];

			achievedLevels_Donut_2 = GameManager.instance.player.DonutMode2EnCompletedLevels.Count - startIndexDonut_2;
		}

		allLevelsInThisRange = nextStarIndexDonut_2 - startIndexDonut_2;
		donut2Progress_Text.text = (int)(((float)achievedLevels_Donut_2 / allLevelsInThisRange) * 100) + "%";
		donut2StarCount_Text.text = donut2StarCount.ToString();
		moveRight = (fullProgressDistance / allLevelsInThisRange) * achievedLevels_Donut_2;

		// move progress bar for full or percentage
		progressFill_Donut_2.transform.position = new Vector3(progressFill_Donut_2.transform.position.x + moveRight, progressFill_Donut_2.transform.position.y, progressFill_Donut_2.transform.position.z);

		//for bonza
		//if the bonza mode is on its Persian version
		if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.Fa)
		{
			// no stars, no level passed. Otherwise previous calculations
			startIndexBonza = bonzaStarCount == 0 ? 0 : StarScripts.BonzaLevelsToStar_Fa[bonzaStarCount - 1];
			nextStarIndexBonza = bonzaStarCount == StarScripts.BonzaLevelsToStar_Fa.Count
				? startIndexBonza + 1
				: StarScripts.BonzaLevelsToStar_Fa[bonzaStarCount];

			achievedLevels_Bonza = GameManager.instance.player.BonzaModeFaCompletedLevels.Count - startIndexBonza;
		}
		//if the bonza mode is on its English version
		else if (GameManager.instance.player.BonzaModeLang == EnumHelpers.Lang.En)
		{
			startIndexBonza = bonzaStarCount == 0 ? 0 : StarScripts.BonzaLevelsToStar_En[bonzaStarCount - 1];
			nextStarIndexBonza = bonzaStarCount == StarScripts.BonzaLevelsToStar_En.Count
				? startIndexBonza + 1
				: StarScripts.BonzaLevelsToStar_En[bonzaStarCount];

			achievedLevels_Bonza = GameManager.instance.player.BonzaModeEnCompletedLevels.Count - startIndexBonza;
		}

		allLevelsInThisRange = nextStarIndexBonza - startIndexBonza;
		bonzaProgress_Text.text = (int)(((float)achievedLevels_Bonza / allLevelsInThisRange) * 100) + "%";
		bonzaStarCount_Text.text = bonzaStarCount.ToString();
		moveRight = (fullProgressDistance / allLevelsInThisRange) * achievedLevels_Bonza;

		// move progress bar for full or percentage
		progressFill_Bonza.transform.position = new Vector3(progressFill_Bonza.transform.position.x + moveRight, progressFill_Bonza.transform.position.y, progressFill_Bonza.transform.position.z);

		//for cookie
		//if the cookie mode is on its Persian version
		if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.Fa)
		{
			// no stars, no level passed. Otherwise previous calculations
			startIndexCookie = cookieStarCount == 0 ? 0 : StarScripts.CookieLevelsToStar_Fa[cookieStarCount - 1];
			nextStarIndexCookie = cookieStarCount == StarScripts.CookieLevelsToStar_Fa.Count
				? startIndexCookie + 1
				: StarScripts.CookieLevelsToStar_Fa[cookieStarCount];

			achievedLevels_Cookie = GameManager.instance.player.CookieModeFaCompletedLevels.Count - startIndexCookie;
		}
		//if the cookie mode is on its English version
		else if (GameManager.instance.player.CookieModeLang == EnumHelpers.Lang.En)
		{
			startIndexCookie = cookieStarCount == 0 ? 0 : StarScripts.CookieLevelsToStar_En[cookieStarCount - 1];
			nextStarIndexCookie = cookieStarCount == StarScripts.CookieLevelsToStar_En.Count
				? startIndexCookie + 1
				: StarScripts.CookieLevelsToStar_En[cookieStarCount];

			achievedLevels_Cookie = GameManager.instance.player.CookieModeEnCompletedLevels.Count - startIndexCookie;
		}

		allLevelsInThisRange = nextStarIndexCookie - startIndexCookie;
		cookieProgress_Text.text = (int)(((float)achievedLevels_Cookie / allLevelsInThisRange) * 100) + "%";
		cookieStarCount_Text.text = cookieStarCount.ToString();
		moveRight = (fullProgressDistance / allLevelsInThisRange) * achievedLevels_Cookie;

		// move progress bar for full or percentage
		progressFill_Cookie.transform.position = new Vector3(progressFill_Cookie.transform.position.x + moveRight, progressFill_Cookie.transform.position.y, progressFill_Cookie.transform.position.z);
	}

	//shows a test android toast
	public void ShowToast()
	{
		AndroidDialogAndToastBinding.instance.toastShort("Test Toast");
	}

	//called when ever the user wants to change the mute status
	public void ChangeMute()
	{
		GameManager.instance.isMute = !GameManager.instance.isMute;
		if (GameManager.instance.isMute)
		{
			MuteAllSounds();
		}
		else
		{
			UnMuteAllSounds();
		}

		// Stored with ObscuredPrefs, so it must be read back with ObscuredPrefs, not PlayerPrefs.
		ObscuredPrefs.SetBool("isMute", GameManager.instance.isMute);	//record the changes in the local reservoir
	}

	//method for playing all sounds
	void UnMuteAllSounds()
	{
		soundButton.GetComponent<Image>().sprite = soundOn;
		// AudioListener.volume is global, so mute covers every audio source, not only this menu.
		AudioListener.volume = 1;
	}

	//method for muting all sounds
	void MuteAllSounds()
	{
		soundButton.GetComponent<Image>().sprite = soundOff;
		AudioListener.volume = 0;
	}

	//method that is called when user wants to rate the game on cafe bazaar
	public void RateCafeBazaar()
	{
		using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
		using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent"))
		using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
		{
			// Activity start errors from Java are not caught here.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
			intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.zaldebex.legacy"));
			intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");

			using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				currentActivity.Call("startActivity", intentObject);
			}
		}
		// Recorded right after the intent starts, whether or not the player actually rates.
		PlayerPrefs.SetString("cafeBazaarComment", "true");
		cafebazaarCommentButton.gameObject.SetActive(false);
	}

	//method that is called when user wants to play in the online mode
	public void LoadOnlineMode()
	{
		SorryPopup.instance.ShowPopup("بخش آنلاین بازی در آپدیت انتهای \nدی ماه اضافه خواهد شد");
	}

	public void LoadCookieMode()
	{
		StartCoroutine(LoadScene("CookieMode"));
	}

	public void ShowCallToActionshop()
	{
		//days remainnig to give the call to action
		var remainingDays = 5 - (DateTime.Now - GameManager.instance.player.RegistrationDate).Days;

		//default string for discount
		string discount = string.Empty;

		// Shown at most once per session, only with no shop logs and only after the menu tutorial
		// is finished.
		if (remainingDays > 0
			&& GameManager.instance.shopLogs.Count == 0
			&& PlayerPrefs.GetString("tutorialstate") == "FinishedMenu"	// tutorial is finished and player arrives in menu
			&& !GameManager.instance.isCTAShown)
		{
			// remaining days
			if (remainingDays > 1)
			{
				callToActionShop.SetActive(true);
				GameManager.instance.isCTAShown = true;
				discount = remainingDays + " روز";
			}
			// remaining hours
			else if (remainingDays == 1)
			{
				// difference in hours
				var differenceInHours = GameManager.instance.player.RegistrationDate.Hour - DateTime.Now.Hour;
				// past the registration hour of day, the hours left run on through midnight
				if (differenceInHours < 0)
					differenceInHours += 24;

				// if difference is ok, show cta
				if (differenceInHours >= 0)
				{
					callToActionShop.SetActive(true);
					GameManager.instance.isCTAShown = true;
					discount = differenceInHours + " ساعت";
				}
			}

			// The text is set whenever the outer checks pass, even if neither branch activated the
			// panel, and then discount stays empty.
			callToActionShopText.text = ("یک پیشنهاد ویژه برای شما "
				  + "\n"
				  + "در اولین خرید "
				  + "\n"
				  + " \n"
				  + "زمان باقیمانده برای استفاده "
				  + discount
			).faConvert();
		}
	}

	public void CloseCallToActionshop()
	{
		callToActionShop.SetActive(false);
	}

	public void CallToActionBuy()
	{
		try
		{
			GameManager.instance.shopType = EnumHelpers.ShopTypes.CallToActionShop;
			ShopScript.instance.BuyCallToActionItem();
			callToActionShop.SetActive(false);
		}
		catch (Exception ex)
		{
			SorryPopup.instance.ShowPopup(ex.Message);
		}
	}

	public void OnlinePlayOnPointerDown()
	{
		SorryPopup.instance.ShowPopup("بخش آنلاین بازی در آپدیت بعدی \nاضافه خواهد شد");
	}

	public void GoToShop()
	{
		mainMenu.SetActive(true);
		modeSelect.SetActive(false);
		GoToTab(shopTabPosition, Tab.Shop);
	}

	//represents tabs in the main menu panel
	public enum Tab
	{
		Leaderboard,
		Home,
		Shop
	}
}
