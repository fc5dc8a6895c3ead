/// <summary>
/// The main (picker, pack, level) game's order of levels.
/// </summary>
public static class MainGame
{
	/// <summary>
	/// The level after the completed one: the next in its pack, else the first of the next pack,
	/// else of the next picker. level -1 means none completed yet. False when there is none.
	/// </summary>
	public static bool GetNextLevel(int picker, int pack, int level, out int nextPicker, out int nextPack, out int nextLevel)
	{
		nextPicker = picker;
		nextPack = pack;
		nextLevel = level + 1;
		while (StaticData.self.TryGetPicker(nextPicker) != null)
		{
			SD_Pack sp = StaticData.self.TryGetPack(nextPicker, nextPack);
			if (sp == null)
			{
				nextPicker++;
				nextPack = 0;
			}
			else if (nextLevel < sp.levels.Count)
			{
				return true;
			}
			else
			{
				nextPack++;
			}
			nextLevel = 0;
		}
		return false;
	}
}
