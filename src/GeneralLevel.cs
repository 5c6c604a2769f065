/*
 * Data for one level of a general mode: its type, its language, its character list, answers,
 * hints, fixed-letter indexes, answer indexes and cell numbers, plus a completed flag and a
 * question.
 */
using System.Collections.Generic;

public class GeneralLevel
{
	public string LevelId { get; set; }
	public int LevelNumber { get; set; }
	public EnumHelpers.GameplayModes LevelType { get; set; }
    public EnumHelpers.Lang Lang { get; set; }
	public List<string> CharList { get; set; }
	public List<string> Answers { get; set; }
	public List<string> Hints { get; set; }
	public List<int> FixedLettersIndex { get; set; }
	public List<string> AnswersIndex { get; set; }
	public List<int> CellNumbers { get; set; }
	public bool IsCompleted { get; set; }
	public string Question { get; set; }
}
