// The story's enums. StoryTeller indexes lists by their values:
// Character its sprite lists, LMR its three slots, Pos a character's sprites, SFX its clips (none is never played).
namespace DialogEnums
{
    public enum SFX
    {
        none,
        DoorBell,
        Phone,
        Knock,
        Laugh
    }

    /// <summary>
    /// Where the speaker stands: left, middle or right.
    /// </summary>
    public enum LMR
    {
        Left,
        Middle,
        Right
    }

    /// <summary>
    /// The speaker's pose, an index into that character's sprites.
    /// </summary>
    public enum Pos
    {
        Normal,
        Happy,
        Sad,
        Angry,
        Surprised
    }

    /// <summary>
    /// In the order of StoryTeller's character sprite lists.
    /// </summary>
    public enum Character
    {
        Maziyar,
        Ostad,
        Mandana,
        Atoosa,
        Piremard,
        Hajzabih,
        Amoo,
        Narator,
        Pirezan,
        Customer,
        BehnamBani,
        HamedHomayoun,
        HamidHirad,
        Bahador
    }

    public enum Background
    {
        none,
        Shop,
        Street,
        Home
    }

    public enum BGM
    {
        none,
        Calm,
        Happy,
        Tense
    }
}
