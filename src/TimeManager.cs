/*
 * Recomputes the player's energy on every physics step from a timestamp kept in PlayerPrefs, caps
 * it at 30, then saves both the energy and the timestamp.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    DateTime unbiasedTimerEndTimestamp;

    public void FixedUpdate()
    {
        CalculateEnergy();
    }

    public void CalculateEnergy()
    {
        unbiasedTimerEndTimestamp = ReadTimestamp("energytimer", UnbiasedTime.Instance.Now());
        var playerEnergy = GameManager.instance.playerExtra.Energy;
        var elapsedMinutes = (int)(UnbiasedTime.Instance.Now() - unbiasedTimerEndTimestamp).TotalMinutes;
        var calculatedEnergy = playerEnergy + elapsedMinutes;

        if (calculatedEnergy > 30)
            calculatedEnergy = 30;

        GameManager.instance.playerExtra.Energy = calculatedEnergy;
        GameManager.instance.playerExtra.Save();
        // The timestamp moves on by the minutes counted, so each minute adds energy once.
        WriteTimestamp("energytimer", unbiasedTimerEndTimestamp.AddMinutes(elapsedMinutes));
    }

    public static DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        // Timestamps are stored as the string form of DateTime.ToBinary. A missing key or a stored
        // 0 returns defaultValue, and a value that is not a number makes Convert.ToInt64 throw.
        long temp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (temp == 0) return defaultValue;
        else return DateTime.FromBinary(temp);
    }

    public static void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }
}
