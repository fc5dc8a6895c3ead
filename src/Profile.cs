/*
 * Holds the player's persistent values as public fields and moves them between memory and
 * PlayerPrefs. TryLoadGame_Merge is the load entry point: NewGame fills defaults, LoadGame_OLD
 * tries a legacy Base64 blob stored under one key, and LoadGameNew reads per-field keys when no
 * legacy blob migrates. Saving is deferred: SaveGame only arms a countdown that Update decrements,
 * and SaveGameNew writes the fields when it reaches zero. NewGame, SaveGameNew and LoadGameNew
 * each list the fields separately, so a new field needs an entry in all three, with the same key
 * string in the last two.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
public class Profile : GameSave
{
	/// <summary>
	/// Together with saveVersion this forms the legacy blob key "WORD*5", built in both
	/// LoadGame_OLD and TryLoadGame_Merge; changing either constant changes the key, so existing
	/// blobs are no longer found.
	/// </summary>
	public const string savePrefix = "WORD";
	public const int saveVersion = 5;
	
	/// <summary>
	/// PostLoad replaces a negative value with 200 after LoadGameNew.
	/// </summary>
	public int coins;
	public int xp;
	
	public bool has_noAds;
	public bool mute_sound;
	public bool mute_music;
	public bool rate_done;
	public bool hide_rate;
	public bool show_intro;
	
	public int dailyBonus_lastDay;
	public int dailyBonus_gotCount;
	
	/// <summary>
	/// Position of the last completed level as picker, pack and level indices; NewGame sets
	/// comp_level to -1, which TryGetLevel rejects because it is negative.
	/// </summary>
	public int comp_picker;
	public int comp_pack;
	public int comp_level;
	
	/// <summary>
	/// Global level index (SD_Level.globalInd), or -1 when none is set; LoadGame_OLD maps the
	/// legacy picker/pack/level triple to it.
	/// </summary>
	public int suspen_globalId;
	public List<string> suspen_words;
	public List<string> suspen_hints;
	
	public List<string> donut_words; //可重复利用的奖励
	public string gingerWord;
	public int gingerStep;	
	
	public List<string> extra_words; //额外找到的单词 (donut 和 ginger 来填充) 
	
	public int extra_sessionCount; //找到多少额外单词 (每 10 个触发一次广告) (donut 和 ginger 来计数)
	
	public int watchAd_lastDay;
	public int watchAd_count;
	
	public bool startKit_anyPurchased;
	public DateTime startKit_triggerTime;
	public bool startKitPurchased;
	
	public string butterfly_word;
	public string butterfly_status;
	public int butterfly_step;
	public bool butterfly_firstTime;
	
	public DateTime dc_firstDay;    // 7日挑战 启动天数
	public List<DateTime> dc_days;  // 完成了哪几天
	public int dc_rewardGetTimes;   //奖励领取
	
	public int inday_progess;       // 7日挑战 进度
	public DateTime inday_date;     // 可以挑战的日期
	public DateTime last_AdsTime;
	public bool HasPurchased;
	public bool HasFreeHint;
	public bool HasNotice;
	public int UserPhoto;                    
	public int LevelSpentTime;              //通关时长
	public int LevelPerSpentTime;           //已用时长
	public int CompletedLevelCount;         //通关进度
	public int HintUsed;
	public DateTime LastLoginTime;
	public int LoginWithDayTimes;
	public int PlayPVPTimes;                //参与次数
	public int WinPVPTimes;                 //胜利次数
	public int PlayAdsTimes;                //观看次数
	public int PurchaseTimes;               //购买次数
	public int LoginReward;
	public int CompleteLevelReward;
	public int FindWordReward;
	public int FindHiddenWordReward;
	public int HintUsedReward;
	public int EnterPVPReward;
	public int WinPVPReward;
	public int WatchVedioReward;
	public int PurchaseReward;
	public List<string> FindedWord;
	public DateTime PVPEndTime;
	public bool isLockPVP;  //是否是玩家
	public string UserName;
	public bool isReceiveTiroPkg;
	public DateTime TrioPkgTime;
	/// <summary>
	/// Resets the saved fields to starting values and allocates fresh lists, so no list from an
	/// earlier load stays attached. Dates start at DateTime.MinValue, except TrioPkgTime, which is
	/// set one day after the current local time.
	/// </summary>
	public void NewGame()
	{
		// Data.DataTable.Inst must be loaded before the first call, since the starting coin count
		// comes from it.
		coins = Data.DataTable.Inst.InitCoinCount;
		xp = 0;

        has_noAds = false;
		mute_sound = false;
		mute_music = false;
		rate_done = false;
		hide_rate = false;
		show_intro = true;
		dailyBonus_lastDay = 0;
		dailyBonus_gotCount = 0;
		
		comp_picker = 0;
		comp_pack = 0;
		comp_level = -1;

		suspen_globalId = -1;				
		suspen_words = new List<string>();
		suspen_hints = new List<string>();

		donut_words = new List<string>();
		gingerWord = string.Empty;
		gingerStep = 0;
		
		extra_words = new List<string>();
		extra_sessionCount = 0;
		watchAd_lastDay = 0;
		watchAd_count = 0;

        startKit_anyPurchased = false;
		startKit_triggerTime = DateTime.MinValue;
		startKitPurchased = false;

		butterfly_word = string.Empty;
		butterfly_status = string.Empty;
		butterfly_step = 0;
		butterfly_firstTime = true;
		
		dc_firstDay = DateTime.MinValue;
		dc_days = new List<DateTime>();
		dc_rewardGetTimes = 0;
		
		inday_progess = 0;
		inday_date = DateTime.MinValue;
		
		last_AdsTime = DateTime.MinValue;
		
		HasPurchased = false;
		HasNotice = true;
		UserPhoto = 0;
		LevelSpentTime = 0;
		LevelPerSpentTime = 0;
		CompletedLevelCount = 0;
		HintUsed = 0;
		LastLoginTime = DateTime.MinValue;
		LoginWithDayTimes = 0;
		PVPEndTime = DateTime.MinValue;
		PlayPVPTimes = 0;
		WinPVPTimes = 0;
		PlayAdsTimes = 0;
		PurchaseTimes = 0;
		FindedWord = new List<string>();
		
		LoginReward = 0;
		CompleteLevelReward = 0;
		FindWordReward = 0;
		FindHiddenWordReward = 0;
		HintUsedReward = 0;
		EnterPVPReward = 0;
		WinPVPReward = 0;
		WatchVedioReward = 0;
		PurchaseReward = 0;

		isLockPVP = true;
		UserName = "DefaultName";
		isReceiveTiroPkg = false;
		TrioPkgTime = DateTime.Now.AddDays(1);
    }
	
	/// <summary>
	/// Each value is passed to SaveValue under a key equal to the field name, and LoadGameNew must
	/// use the same strings. PlayerPrefs.Save at the end persists pending PlayerPrefs changes in
	/// one call.
	/// </summary>
	void SaveGameNew()
	{
		Debug.Log("SaveGameNew");
		SaveValue(this.coins, "coins");
		SaveValue(this.xp, "xp");
		
		SaveValue(this.has_noAds, "has_noAds");
		SaveValue(this.mute_sound, "mute_sound");
		SaveValue(this.mute_music, "mute_music");
		SaveValue(this.rate_done, "rate_done");
		SaveValue(this.hide_rate, "hide_rate");
		SaveValue(this.show_intro, "show_intro");
		
		SaveValue(this.dailyBonus_lastDay, "dailyBonus_lastDay");
		SaveValue(this.dailyBonus_gotCount, "dailyBonus_gotCount");
		
		SaveValue(this.comp_picker, "comp_picker");
		SaveValue(this.comp_pack, "comp_pack");
		SaveValue(this.comp_level, "comp_level");
		
		SaveValue(this.suspen_globalId, "suspen_globalId");
		SaveValue(this.suspen_words, "suspen_words");
		SaveValue(this.suspen_hints, "suspen_hints");

		SaveValue(this.donut_words, "donut_words");		
		SaveValue(this.gingerWord, "gingerWord");
		SaveValue(this.gingerStep, "gingerStep");

		SaveValue(this.extra_words, "extra_words");

		SaveValue(this.extra_sessionCount, "extra_sessionCount");
		SaveValue(this.watchAd_lastDay, "watchAd_lastDay");
		SaveValue(this.watchAd_count, "watchAd_count");
		          
        SaveValue(this.startKit_anyPurchased, "startKit_anyPurchased");
        SaveValue(this.startKit_triggerTime, "startKit_triggerTime");
        SaveValue(this.startKitPurchased, "startKitPurchased");

		SaveValue(this.butterfly_word, "butterfly_word");
        SaveValue(this.butterfly_status, "butterfly_status");
        SaveValue(this.butterfly_step, "butterfly_step");
        SaveValue(this.butterfly_firstTime, "butterfly_firstTime");
		
		SaveValue(this.dc_days, "dc_days");
		SaveValue(this.dc_rewardGetTimes, "dc_rewardGetTimes");
        SaveValue(this.inday_progess, "inday_progess");
        SaveValue(this.inday_date, "inday_date");
		SaveValue(this.dc_firstDay, "dc_firstDay");	
		
		SaveValue(this.last_AdsTime, "last_AdsTime");
		SaveValue(this.HasPurchased, "HasPurchased");
		SaveValue(this.HasNotice, "HasNotice");
		SaveValue(this.UserPhoto, "UserPhoto");
		SaveValue(this.LevelSpentTime, "LevelSpentTime");
		SaveValue(this.LevelPerSpentTime, "LevelPerSpentTime");
		SaveValue(this.CompletedLevelCount, "CompletedLevelCount");
		SaveValue(this.HintUsed, "HintUsed");
		SaveValue(this.PVPEndTime, "PVPEndTime");
		SaveValue(this.LastLoginTime, "LastLoginTime");
		SaveValue(this.LoginWithDayTimes, "LoginWithDayTimes");
		SaveValue(this.FindedWord, "FindedWord");
		SaveValue(this.PlayPVPTimes, "PlayPVPTimes");
		SaveValue(this.WinPVPTimes, "WinPVPTimes");
		SaveValue(this.PlayAdsTimes, "PlayAdsTimes");
		SaveValue(this.PurchaseTimes, "PurchaseTimes");
		SaveValue(this.LoginReward, "LoginReward");
		SaveValue(this.CompleteLevelReward, "CompleteLevelReward");
		SaveValue(this.FindWordReward, "FindWordReward");
		SaveValue(this.FindHiddenWordReward, "FindHiddenWordReward");
		SaveValue(this.HintUsedReward, "HintUsedReward");
		SaveValue(this.EnterPVPReward, "EnterPVPReward");
		SaveValue(this.WinPVPReward, "WinPVPReward");
		SaveValue(this.WatchVedioReward, "WatchVedioReward");
		SaveValue(this.PurchaseReward, "PurchaseReward");
		SaveValue(isLockPVP, "isLockPVP");
		SaveValue(UserName, "UserName");
		SaveValue(this.isReceiveTiroPkg, "isReceiveTiroPkg");
		SaveValue(this.TrioPkgTime, "TrioPkgTime");
	
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Reads each field back through LoadValue using the key strings that SaveGameNew writes, then
	/// runs PostLoad to repair values. TryLoadGame_Merge calls it after NewGame, so fields already
	/// hold defaults before any key is read.
	/// </summary>
	public void LoadGameNew()
	{
		LoadValue(ref this.coins, "coins");
		LoadValue(ref this.xp, "xp");
		
		LoadValue(ref this.has_noAds, "has_noAds");
		LoadValue(ref this.mute_sound, "mute_sound");
		LoadValue(ref this.mute_music, "mute_music");
		LoadValue(ref this.rate_done, "rate_done");
		LoadValue(ref this.hide_rate, "hide_rate");
		LoadValue(ref this.show_intro, "show_intro");
		
		LoadValue(ref this.dailyBonus_lastDay, "dailyBonus_lastDay");
		LoadValue(ref this.dailyBonus_gotCount, "dailyBonus_gotCount");

		LoadValue(ref this.comp_picker, "comp_picker");
		LoadValue(ref this.comp_pack, "comp_pack");
		LoadValue(ref this.comp_level, "comp_level");
		

		LoadValue(ref this.suspen_globalId, "suspen_globalId");
		LoadValue(ref this.suspen_words, "suspen_words");
		LoadValue(ref this.suspen_hints, "suspen_hints");

		LoadValue(ref this.donut_words, "donut_words");		
		LoadValue(ref this.gingerWord, "gingerWord");
		LoadValue(ref this.gingerStep, "gingerStep");

		LoadValue(ref this.extra_words, "extra_words");

		LoadValue(ref this.extra_sessionCount, "extra_sessionCount");
		LoadValue(ref this.watchAd_lastDay, "watchAd_lastDay");
		LoadValue(ref this.watchAd_count, "watchAd_count");
		          
		LoadValue(ref this.startKit_anyPurchased, "startKit_anyPurchased");
        LoadValue(ref this.startKit_triggerTime, "startKit_triggerTime");
        LoadValue(ref this.startKitPurchased, "startKitPurchased");
		
		LoadValue(ref this.butterfly_word, "butterfly_word");
        LoadValue(ref this.butterfly_status, "butterfly_status");
        LoadValue(ref this.butterfly_step, "butterfly_step");
        LoadValue(ref this.butterfly_firstTime, "butterfly_firstTime");
		
		LoadValue(ref this.dc_days, "dc_days");
		LoadValue(ref this.dc_rewardGetTimes, "dc_rewardGetTimes");
		LoadValue(ref this.inday_progess, "inday_progess");
        LoadValue(ref this.inday_date, "inday_date");
        LoadValue(ref this.dc_firstDay, "dc_firstDay");
		
		LoadValue(ref this.last_AdsTime, "last_AdsTime");
		LoadValue(ref this.HasPurchased, "HasPurchased");
		LoadValue(ref this.HasNotice, "HasNotice");
		LoadValue(ref this.UserPhoto, "UserPhoto");
		LoadValue(ref this.PVPEndTime, "PVPEndTime");
		LoadValue(ref this.LevelSpentTime, "LevelSpentTime");
		LoadValue(ref this.LevelPerSpentTime, "LevelPerSpentTime");
		LoadValue(ref this.CompletedLevelCount, "CompletedLevelCount");
		LoadValue(ref this.HintUsed, "HintUsed");
		LoadValue(ref this.LastLoginTime, "LastLoginTime");
		LoadValue(ref this.LoginWithDayTimes, "LoginWithDayTimes");
		LoadValue(ref this.FindedWord, "FindedWord");
		LoadValue(ref this.PlayPVPTimes, "PlayPVPTimes");
		LoadValue(ref this.WinPVPTimes, "WinPVPTimes");
		LoadValue(ref this.PlayAdsTimes, "PlayAdsTimes");
		LoadValue(ref this.PurchaseTimes, "PurchaseTimes");
		LoadValue(ref this.LoginReward, "LoginReward");
		LoadValue(ref this.CompleteLevelReward, "CompleteLevelReward");
		LoadValue(ref this.FindWordReward, "FindWordReward");
		LoadValue(ref this.FindHiddenWordReward, "FindHiddenWordReward");
		LoadValue(ref this.HintUsedReward, "HintUsedReward");
		LoadValue(ref this.EnterPVPReward, "EnterPVPReward");
		LoadValue(ref this.WinPVPReward, "WinPVPReward");
		LoadValue(ref this.WatchVedioReward, "WatchVedioReward");
		LoadValue(ref this.PurchaseReward, "PurchaseReward");
		LoadValue(ref isLockPVP, "isLockPVP");
		LoadValue(ref UserName, "UserName");
		LoadValue(ref isReceiveTiroPkg, "isReceiveTiroPkg");
		LoadValue(ref TrioPkgTime, "TrioPkgTime");
		PostLoad();
	}
	
	/// <summary>
	/// Coins below zero are set to a fixed 200 rather than to the InitCoinCount that NewGame uses;
	/// for example, a stored -15 becomes 200, while 0 stays 0.
	/// </summary>
	public void PostLoad()
	{
		if (this.coins < 0)
		{
			this.coins = 200;
		}
	}

	/// <summary>
	/// NewGame runs first so that both load paths start from defaults. If the legacy blob migrates
	/// successfully (0), its key is deleted so migration never runs twice, and the new-format save is written.
	/// Any other result, including a partly read blob, falls back to the key-based format.
	/// </summary>
	public void TryLoadGame_Merge()
    {
       
		//尝试载入存档, 自动兼容所有老存档
		NewGame();
		
		// 0 means the legacy blob was read fully. Negative codes send control to LoadGameNew: -1
		// means no key or undecodable text, and -2 to -4 mean a read error at successive stages.
		int oldOk = LoadGame_OLD();
		
		if (oldOk == 0)
		{
			// Same key that LoadGame_OLD read from, so the deleted blob is the one just migrated.
			string saveKey = savePrefix + "*" + saveVersion;
			PlayerPrefs.DeleteKey(saveKey);
			// Written at once, not queued: the legacy key is already gone.
			SaveGameNew();
		}
		else
		{
			LoadGameNew();
		}
    }
	
	
	/// <summary>
	/// Decodes the legacy Base64 save and reads fields in a fixed binary order that must match how
	/// the blob was written: two ints, six bools, five ints, two strings, then three ints. Fields
	/// are assigned as they are read, so an error code can come back after some fields have already
	/// changed. hasError is checked only at a few points, and which point catches the error decides
	/// the negative code returned.
	/// </summary>
	int LoadGame_OLD()
	{
	    string saveKey = savePrefix + "*" + saveVersion;
		if (PlayerPrefs.HasKey(saveKey) == false)
		{
			return -1;
            		
		}
		
		string text = PlayerPrefs.GetString(saveKey);
		// A null result means the text could not be decoded; that and a missing key both return
		// -1.
		byte[] s = ProfileUtils.GetBytesFromBase64(text);
		
		if (s == null)
		{
			return -1;
		}
		
		LittleStreamReader reader = new LittleStreamReader(ref s);
		
		////////////旧档
		this.coins = reader.ReadInt();
		this.xp = reader.ReadInt();
		
		this.has_noAds = reader.ReadBool();
		
		this.mute_sound = reader.ReadBool();
		this.mute_music = reader.ReadBool();
		this.rate_done = reader.ReadBool();
		this.hide_rate = reader.ReadBool();
		this.show_intro = reader.ReadBool();
		
		this.dailyBonus_lastDay = reader.ReadInt();
		this.dailyBonus_gotCount = reader.ReadInt();
		
		this.comp_picker = reader.ReadInt();
		this.comp_pack = reader.ReadInt();
		this.comp_level = reader.ReadInt();
		
		if (reader.hasError)
				return -2;
		
		string n_words = reader.ReadString();
		
		if (reader.hasError)
			return -3;
		
		// Words were joined with '*', so "CAT*DOG" gives CAT and DOG. An empty string still yields
		// one empty entry, since Split never returns an empty array.
		string[] arr_words = n_words.Split('*');
		
		this.suspen_words.Clear();
		for (int i = 0; i < arr_words.Length; i++)
		{
			this.suspen_words.Add(arr_words[i]);
		}
		
		// The second string is read only to advance the reader; its value is dropped and
		// suspen_hints stays empty.
		reader.ReadString();
		
		if (reader.hasError)
			return -3;		
		
		this.suspen_hints.Clear();
		
		// Picker, pack and level indices are mapped to a global index through StaticData, so
		// StaticData.self must be initialized before migration runs.
		int p = reader.ReadInt();		
		int pack = reader.ReadInt();
		int lvl = reader.ReadInt();
		
		// Stays -1 when that position no longer exists, including a negative level index, which
		// TryGetLevel rejects.
		this.suspen_globalId = -1;
		SD_Level myLevel = StaticData.self.TryGetLevel(p, pack, lvl);
		if (myLevel != null)
		{
			this.suspen_globalId = myLevel.globalInd;
		}
		
		// Checked after the lookup, so the lookup may run on values from a failed read before -4
		// is returned.
		if (reader.hasError)
			return -4;
		
		return 0;
	}

	/// <summary>
	/// Whole days since DateTime ticks zero.
	/// </summary>
	public static int GetDay(DateTime dat)
    {
		// Integer division drops the time of day: 10:00 and 23:59 on the same date give the same
		// number, and the next midnight adds one.
		return (int)(dat.Ticks / TimeSpan.TicksPerDay);
	}

    /// <summary>
    /// Counts down one step per call and writes with SaveGameNew when the count reaches zero.
    /// Nothing happens while the count is zero, so writes occur only after SaveGame; how often the
    /// caller runs Update sets the delay.
    /// </summary>
    public void Update()
    {
        if (this.saveCount > 0)
        {
            this.saveCount--;

            if (this.saveCount <= 0)
            {
                this.SaveGameNew();
                this.saveCount = 0;
            }
        }
    }


    /// <summary>
    /// Number of Update calls left before the pending save is written; 0 means no save is pending.
    /// </summary>
    private int saveCount;
    private const int SAVE_COUNT_MAX = 5;

    /// <summary>
    /// Requests a save instead of writing: it re-arms the countdown to 5, so several calls before
    /// it expires collapse into one write. For example, SaveGame, two Update calls, SaveGame again,
    /// then five more Update calls give one write, on the last call.
    /// </summary>
    public void SaveGame()
    {
        this.saveCount = SAVE_COUNT_MAX;
    }
}
