/*
 * One story episode: its number, title, place, time, background and BGM values, and its list of
 * Dialog lines.
 */
using System.Collections.Generic;

public class StoryNode
{
	public int EpisodeNumber { get; set; }
	public string Title { get; set; }
	public string Place { get; set; }
	public DialogEnums.Background Background { get; set; }
	public string Time { get; set; }
	public DialogEnums.BGM BGM { get; set; }
	public List<Dialog> Dialogs { get; set; }
}
