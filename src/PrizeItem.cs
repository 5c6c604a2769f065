/// <summary>
/// One prize entry: its type, amount and chance value.
/// </summary>
public class PrizeItem
{
	public EnumHelpers.PrizeTypes PrizeType { get; set; }
	public int Amount { get; set; }
	public int Chance { get; set; }
}
