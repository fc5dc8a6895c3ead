using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The start: loads the player and the level data, sets up sound and the store, and opens today's
/// daily level. The other scripts reach the game through self.
/// </summary>
public class OverallScript : MonoBehaviour
{
	public static OverallScript self;

	public DateTime today;
	public Profile profile;
	public UIManager uis;
	/// <summary>[2] is the line's colour for a wrong word.</summary>
	public Color[] line_colors;
	public GridGame gridGame;
	public Text txt_coins;
	public IAPManager iapManager;

	void Awake()
	{
		self = this;
	}

	void Start()
	{
		today = DateTime.Today;
		profile = new Profile();
		// ParseLevelJson reads profile.HasPurchased and LoadGame_OLD needs StaticData: parse for
		// the new profile, load, then parse again for the loaded one.
		new StaticData().Init();
		profile.TryLoadGame_Merge();
		StaticData.self.ParseLevelJson();

		Singleton<SFXManager>.self.mute = profile.mute_sound;
		iapManager = new IAPManager();
		gridGame.Init();
		RefreshCoins();
		OpenDailyLevel();
	}

	void Update()
	{
		profile.Update();
	}

	/// <summary>Today's next daily level, three a day; a new day starts again from the first.</summary>
	public void OpenDailyLevel()
	{
		if (profile.inday_date != today)
		{
			profile.inday_progess = 0;
			profile.inday_date = today;
			profile.SaveGame();
		}

		if (profile.inday_progess < 3)
		{
			var levels = StaticData.self.daily_levels;
			gridGame.PrepareForDailyLevel(levels[(Profile.GetDay(today) * 3 + profile.inday_progess) % levels.Count], profile.inday_progess);
		}
	}

	/// <summary>withEffect: the coin sound plays too.</summary>
	public void AddCoin(int count, bool withEffect)
	{
		profile.coins += count;
		profile.SaveGame();
		RefreshCoins();
		if (withEffect)
		{
			Singleton<SFXManager>.self.PlaySFX(SFXManager.SID15_coin);
		}
	}

	public void CostCoin(int count)
	{
		profile.coins -= count;
		profile.SaveGame();
		RefreshCoins();
	}

	public void BuyNoAds()
	{
		profile.has_noAds = true;
		profile.SaveGame();
	}

	void RefreshCoins()
	{
		txt_coins.text = profile.coins.ToString();
	}
}
