/*
 * Turns the player's completed-level counts into stars, with one list of four thresholds per mode
 * and language. Each Calculate method takes the position of the first threshold above the count as
 * its star total, and totalStars adds the eight results, so the maximum is 32.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class StarScripts : MonoBehaviour
{
    /// <summary>
    /// Thresholds must stay ascending and must not contain 0, since the star count is the position
    /// of the first threshold above the completed count.
    /// </summary>
    public static List<int> Donut1LevelsToStar_Fa = new List<int> { 20, 50, 100, 200 };
    public static List<int> Donut1LevelsToStar_En = new List<int> { 20, 50, 100, 200 };
    public static List<int> Donut2LevelsToStar_Fa = new List<int> { 100, 200, 500, 1000 };
    public static List<int> Donut2LevelsToStar_En = new List<int> { 100, 200, 500, 1000 };
    public static List<int> BonzaLevelsToStar_Fa = new List<int> { 20, 50, 100, 200 };
    public static List<int> BonzaLevelsToStar_En = new List<int> { 20, 50, 100, 200 };
    public static List<int> CookieLevelsToStar_Fa = new List<int> { 100, 200, 500, 1000 };
    public static List<int> CookieLevelsToStar_En = new List<int> { 100, 200, 500, 1000 };
    public static int UnlockStarDonut1_Fa = 0;
    public static int UnlockStarBonza_Fa = 2;
    public static int UnlockStarDonut2_Fa = 6;
    public static int UnlockStarCookie_Fa = 0;

    public static int UnlockStarDonut1_En = 1;
    public static int UnlockStarBonza_En = 4;
    public static int UnlockStarDonut2_En = 9;
    public static int UnlockStarCookie_En = 16;

    public static int CalculateDonut_1_Fa_Stars()
    {
        // FirstOrDefault yields 0 when no threshold is higher, and since 0 isn't in the list
        // IndexOf then gives -1, which maps to the full count. With 60 completed the first higher
        // threshold is 100 at position 2, so 2 stars; with 20 it is 50, so 1 star; with 200 or
        // more, 4 stars.
        var index = Donut1LevelsToStar_Fa.IndexOf(Donut1LevelsToStar_Fa.FirstOrDefault(l => l > GameManager.instance.player.DonutMode1FaCompletedLevels.Count));
        return index != -1 ? index : Donut1LevelsToStar_Fa.Count;
    }

    public static int CalculateDonut_2_Fa_Stars()
    {
        // Same scheme with larger thresholds: 150 completed finds 200 at position 1, so 1 star,
        // and 1000 or more gives 4.
        var index = Donut2LevelsToStar_Fa.IndexOf(Donut2LevelsToStar_Fa.FirstOrDefault(l => l > GameManager.instance.player.DonutMode2FaCompletedLevels.Count));
        return index != -1 ? index : Donut2LevelsToStar_Fa.Count;
    }
    public static int CalculateBonza_Fa_Stars()
    {
        var index = BonzaLevelsToStar_Fa.IndexOf(BonzaLevelsToStar_Fa.FirstOrDefault(l => l > GameManager.instance.player.BonzaModeFaCompletedLevels.Count));
        return index != -1 ? index : BonzaLevelsToStar_Fa.Count;
    }
    public static int CalculateCookie_Fa_Stars()
    {
        // With 0 completed levels the first threshold, 100, is already higher, so the result is 0
        // stars.
        var index = CookieLevelsToStar_Fa.IndexOf(CookieLevelsToStar_Fa.FirstOrDefault(l => l > GameManager.instance.player.CookieModeFaCompletedLevels.Count));
        return index != -1 ? index : CookieLevelsToStar_Fa.Count;
    }

    public static int CalculateDonut_1_En_Stars()
    {
        var index = Donut1LevelsToStar_En.IndexOf(Donut1LevelsToStar_En.FirstOrDefault(l => l > GameManager.instance.player.DonutMode1EnCompletedLevels.Count));
        return index != -1 ? index : Donut1LevelsToStar_En.Count;
    }

    public static int CalculateDonut_2_En_Stars()
    {
        var index = Donut2LevelsToStar_En.IndexOf(Donut2LevelsToStar_En.FirstOrDefault(l => l > GameManager.instance.player.DonutMode2EnCompletedLevels.Count));
        return index != -1 ? index : Donut2LevelsToStar_En.Count;
    }
    public static int CalculateBonza_En_Stars()
    {
        var index = BonzaLevelsToStar_En.IndexOf(BonzaLevelsToStar_En.FirstOrDefault(l => l > GameManager.instance.player.BonzaModeEnCompletedLevels.Count));
        return index != -1 ? index : BonzaLevelsToStar_En.Count;
    }
    public static int CalculateCookie_En_Stars()
    {
        var index = CookieLevelsToStar_En.IndexOf(CookieLevelsToStar_En.FirstOrDefault(l => l > GameManager.instance.player.CookieModeEnCompletedLevels.Count));
        return index != -1 ? index : CookieLevelsToStar_En.Count;
    }

    /// <summary>
    /// Sums the eight per-mode, per-language results, each between 0 and 4.
    /// </summary>
    public static int totalStars()
    {
        return CalculateDonut_1_Fa_Stars() + CalculateDonut_2_Fa_Stars() + CalculateBonza_Fa_Stars()
            + CalculateCookie_Fa_Stars() + CalculateDonut_1_En_Stars() + CalculateDonut_2_En_Stars()
            + CalculateBonza_En_Stars() + CalculateCookie_En_Stars();
    }

}
