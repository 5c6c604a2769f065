// The enums the game's scripts share. Level data names GameplayModes and Lang members;
// PlayerPrefsPrefixes members are used as key names through ToString().
namespace EnumHelpers
{
    public enum Lang
    {
        Fa,
        En
    }

    /// <summary>
    /// In the order of the level id prefixes: f01 Donut 1, f02 Bonza, f03 Donut 2, f04 Cookie.
    /// Menu buttons pass these names as strings (Enum.Parse).
    /// </summary>
    public enum GameplayModes
    {
        DonutMode_1,
        BonzaMode,
        DonutMode_2,
        CookieMode,
        JellyMode
    }

    /// <summary>
    /// What RegisterWebServices does once an automatic sign-up succeeds: fetch initial data, or send the
    /// sign-up popup's fields as an account update.
    /// </summary>
    public enum AfterSignUpAction
    {
        GetInitialData,
        UpdateUser
    }

    public enum AvatarPartTypes
    {
        Hair
    }

    public enum HintTypes
    {
        LetterHint,
        WordHint,
        MeaningHint,
        ShuffleHint
    }

    public enum LevelState
    {
        Normal,
        Complete,
        InComplete
    }

    public enum PlayerPrefsPrefixes
    {
        AccountRecovered,
        ClientCode,
        CoinCountChecked,
        CupPrizeClaimedCount,
        OnlineRecords
    }

    public enum PrizeTypes
    {
        Null,
        Coin,
        Baghlava
    }

    public enum ShopTypes
    {
        MainMenuShop,
        CallToActionShop
    }
}
