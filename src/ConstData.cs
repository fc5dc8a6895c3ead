/// <summary>
/// Fixed numbers of the game's rules.
/// </summary>
public static class ConstData
{
	/// <summary>Coins for finishing a daily level.</summary>
	public const int DC_LEVEL_COINS = 10;
}
