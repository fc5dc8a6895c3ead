/*
 * Writes each analytics event as one log line, and keeps the daily level's name and hint count
 * between its start and completion events. Callers reach the single instance through self.
 */
using UnityEngine;

/// <summary>
/// The game's analytics events. No analytics service here: each event is written to the log.
/// </summary>
public class AnalyticManager
{
	public static AnalyticManager self = new AnalyticManager();

	/// <summary>
	/// Zeroed at each daily level's start and reported with its completion.
	/// </summary>
	public int level_hint_count;
	string daily_level;

	public void SetDailyLevelStart(string level)
	{
		daily_level = level;
		level_hint_count = 0;
		Debug.Log("Analytics: daily_level_start level=" + level);
	}

	public void SetDailyLevelComplete()
	{
		Debug.Log("Analytics: daily_level_complete level=" + daily_level + " hints=" + level_hint_count);
	}

	public void RecordShop(float cost, string item)
	{
		Debug.Log("Analytics: shop item=" + item + " cost=" + cost);
	}

	public void RecordCoinBought(int coins, string source)
	{
		Debug.Log("Analytics: coin_bought coins=" + coins + " source=" + source);
	}

	public void RecordShop_StarterKit()
	{
		Debug.Log("Analytics: shop item=starterkit");
	}

	public void RecordPurchasedNewestLevel()
	{
		// This reads the profile through OverallScript.self, so OverallScript must have run Start
		// and loaded the profile before this is called.
		Profile pf = OverallScript.self.profile;
		Debug.Log("Analytics: purchased_newest_level picker=" + pf.comp_picker + " pack=" + pf.comp_pack + " level=" + pf.comp_level);
	}
}
