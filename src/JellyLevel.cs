/*
 * Data for a Jelly level, with several character lists plus key and dummy answers; CreateTestLevel
 * returns one hard-coded sample.
 */
using System.Collections.Generic;

public class JellyLevel
{
    public string LevelId { get; set; }
    public int LevelNumber { get; set; }
    public EnumHelpers.Lang Lang { get; set; }
    public List<List<char>> CharLists { get; set; }
    public List<string> KeyAnswers { get; set; }
    public List<string> DummyAnswers { get; set; }

    /// <summary>
    /// The sample has three character lists and three key answers, and each answer takes one
    /// character from each list in order; DummyAnswers stays null.
    /// </summary>
    public static JellyLevel CreateTestLevel()
	{
        // Level 1
        return new JellyLevel() { LevelId = "1", LevelNumber = 1, Lang = EnumHelpers.Lang.Fa, CharLists = new List<List<char>>() { new List<char>() { 'ا', 'ب', 'پ', 'ل' },new List<char>() { 'ت', 'ث', 'ج' },new List<char>() { 'چ', 'ح', 'خ' } }, KeyAnswers = new List<string>() { "اتچ", "بجخ", "پثح" } };
    }
}
