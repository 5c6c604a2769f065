/*
 * Data for one pattern: its id, name, word count, answer indexes and donut cell numbers; Start and
 * Update have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pattern
{
	public int PatternId { get; set; }
	public string PatternName { get; set; }
	public int WordCount { get; set; }
	public List<string> AnswersIndex { get; set; }
	public List<int> DonutCellNumbers { get; set; }

	void Start()
	{

	}

	void Update()
	{

	}
}
