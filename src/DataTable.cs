using UnityEngine;

namespace Data
{
	/// <summary>
	/// The game's settings and the level and word data, loaded from Resources/.
	/// </summary>
	public class DataTable
	{
		public static DataTable Inst = new DataTable();

		public int HintCost = 25;
		public int InitCoinCount = 200;

		public TextAsset MainWord = Resources.Load<TextAsset>("MainWord");
		public TextAsset HardWord = Resources.Load<TextAsset>("HardWord");
		public TextAsset PVPWord = Resources.Load<TextAsset>("PVPWord");
		public TextAsset ExtraWord = Resources.Load<TextAsset>("ExtraWord");
		public TextAsset DailyChallenge = Resources.Load<TextAsset>("DailyChallenge");
	}
}
