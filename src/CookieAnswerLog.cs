/*
 * Records one answer a user gave: its text, its time as a string, and whether it was correct.
 */
using Assets.Scripts.Level_Scripts;

public class CookieAnswerLog
{
    public string UserAnswer { get; set; }
    public string AnswerTime { get; set; }
    public bool IsCorrect { get; set; }
}
