/*
 * Data for one Cookie level: its letters, its answers split into key and dummy lists, the cell
 * numbers for answers and key answers, and a connection flag.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Level_Scripts
{
	public class CookieLevel
	{
		public string LevelId { get; set; }
		public int LevelNumber { get; set; }
		public List<char> Letters { get; set; }
		public List<string> Answers { get; set; }
		public List<string> KeyAnswers { get; set; }
		public List<string> DummyAnswers { get; set; }
		public List<string> AnswersCellNumbers { get; set; }
		public List<string> KeyAnswersCellNumbers { get; set; }
		public bool IsConnected { get; set; }
	}
}
