/*
 * Second persisted profile, stored as JSON under "playerExtra" in ObscuredPrefs. It holds Jelly
 * completed levels and language, energy, a referral code and a user token. Load returns the saved
 * copy, or saves and returns a fresh default when nothing is stored or deserializing fails.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds extra information about player
/// </summary>
public class PlayerExtra
{
    public List<String> JellyModeFaCompletedLevels { get; set; }
    public List<String> JellyModeEnCompletedLevels { get; set; }
    public EnumHelpers.Lang JellyModeLang { get; set; }

    public int Energy { get; set; }

    public string ReferralCode { get; set; }

    public string UserToken { get; set; }

    public static PlayerExtra Load()
    {
        string playerJson = ObscuredPrefs.GetString("playerExtra");
        // The read sits outside the try, so only deserialization and the default save are caught.
        try
        {
            if (!String.IsNullOrEmpty(playerJson))
            {
                return JsonConvert.DeserializeObject<PlayerExtra>(playerJson);
            }
            else
            {
                // Defaults leave Energy at 0 and ReferralCode and UserToken null.
                PlayerExtra player = new PlayerExtra()
                {
                    JellyModeEnCompletedLevels = new List<string>(),
                    JellyModeFaCompletedLevels = new List<string>(),
                    JellyModeLang = EnumHelpers.Lang.Fa
                };
                player.Save();

                return player;
            }
        }
        catch (Exception)
        {
            // A malformed save is replaced by defaults at once, so its stored data is lost.
            PlayerExtra player = new PlayerExtra()
            {
                JellyModeEnCompletedLevels = new List<string>(),
                JellyModeFaCompletedLevels = new List<string>(),
                JellyModeLang = EnumHelpers.Lang.Fa
            };
            player.Save();
            return player;
        }
    }

    /// <summary>
    /// Player.Save calls this, so each Player save also rewrites this record.
    /// </summary>
    public void Save()
    {
        var playerJson = JsonConvert.SerializeObject(this);
        ObscuredPrefs.SetString("playerExtra", playerJson);
    }
}
