/// <summary>
/// One dialog line with its index, text, SFX, LMR and Pos values, and the character plus
/// CharacterNameFa.
/// </summary>
public class Dialog
{
	public int Index { get; set; }
	public string Text { get; set; }
	public DialogEnums.SFX SFX { get; set; }
	public DialogEnums.LMR LMR { get; set; }
	public DialogEnums.Pos Pos { get; set; }
	public string CharacterNameFa { get; set; }
	public DialogEnums.Character Character { get; set; }
}
