/*
 * Groups one user's answer records for a single level, which is identified by its id and number.
 */
using Assets.Scripts.Level_Scripts;
using System.Collections.Generic;

public class CookieLevelLog
{
    public string LevelId { get; set; }
    public int LevelNumber { get; set; }
    public string Username { get; set; }
    public List<CookieAnswerLog> CookieAnswerLogs { get; set; }
}
