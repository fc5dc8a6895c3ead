/*
 * Loads level and word data from text assets held by Data.DataTable into in-memory collections and
 * serves index-based lookups. Init publishes the instance as StaticData.self, creates fresh
 * collections, then parses main levels, extra words, daily levels and PVP levels in that order.
 * The main level file depends on the profile's HasPurchased flag, which also sets GameModePrefix,
 * so the profile must already be loaded when Init runs. Main levels sit in a picker, pack and
 * level tree and are also numbered flatly in global_levels; the TryGet methods return null for
 * indices past the end.
 */
using UnityEngine;
using System.Collections.Generic;

using wuxingogo.Runtime;
using System.Linq;

[System.Serializable]
public class SD_Picker
{
    public string name;
    public string color;
    
    public List<SD_Pack> packs;
}

[System.Serializable]
public class SD_Pack
{
	public string name;
	public string pack_suffix;
	
    public List<SD_Level> levels;
}
 
[System.Serializable]
public class SD_Level
{
    public string all_letters;
    public List<string> answers;
    
    /// <summary>
    /// Position of this level in StaticData.global_levels, set while parsing main levels; PVP
    /// levels keep 0.
    /// </summary>
    public int globalInd;
    
    /// <summary>
    /// Empty when the level has none, and TestLevel then skips its common-letter checks.
    /// </summary>
    public string common_letter;

    /// <summary>
    /// Check of level data that only logs warnings and changes nothing. It returns at the first
    /// answer that can't be built from the letters, so the duplicate and common-letter checks run
    /// only when every answer is possible.
    /// </summary>
    public void TestLevel(string pickername, string packname, int ind)
    {
        //测试是否所有的词都能获得
        foreach (string answer in this.answers)
        {
            // Each letter used is removed from this copy, so a letter counts once per answer:
            // letters "ABT" allow "TAB", but "BAA" fails at the second A.
            string tyLetters = this.all_letters;
            
            for (int i = 0; i < answer.Length; i++)
            {
                int index = tyLetters.IndexOf(answer[i]);
                
                if (index == -1)
                {
                    Debug.LogWarning("关卡数据错误: impossible answer ("
                        + answer + ") in level: "
                        + pickername + " = "
                        + packname + " = " + ind.ToString());
                    return;
                }
                
                tyLetters = tyLetters.Remove(index, 1);
            }
        }
        
        //测试是否 有重复词
        
        Dictionary<string, int> ansDict = new Dictionary<string, int>();
        // Each repeat after an answer's first occurrence is logged.
        foreach (string answer in this.answers)
        {
            if (ansDict.ContainsKey(answer))
            {
                Debug.LogWarning("关卡数据错误: same answer (" + answer +
                        ") in level: "
                        + pickername + " = "
                        + packname + " = " + ind.ToString());
                continue;
            }
            
            ansDict.Add(answer, 1);
        }
        
        //测试公共字母:
        if (this.common_letter != string.Empty)
        {
            foreach (string answer in this.answers)
            {
                // Contains tests for a substring, so a common_letter longer than one character
                // must appear as a run.
                if (answer.Contains(this.common_letter) == false)
                {
                    string title = "关卡数据错误:  " +
                        "Common Letter{0} is not in answer {1} in level: "
                        + pickername + " = "
                        + packname + " = " + ind.ToString();
                    
                    Debug.LogWarning(string.Format(title,
                                                   this.common_letter,
                                                   answer));
                }
            }
            
            // Differing first and last positions mean the common letter occurs more than once in
            // all_letters.
            if (this.all_letters.IndexOf(this.common_letter)
                != this.all_letters.LastIndexOf(this.common_letter))
            {
                string title = "关卡数据错误:  " +
                    "Multiple CommonLetter({0}) Detected in Level:"
                        + pickername + " = "
                        + packname + " = " + ind.ToString();
                    
                Debug.LogWarning(string.Format(title,
                                               this.common_letter));
            }
        }
	}
}

public class SD_DailyLevel
{
	public int Index;
	public string letters;
    public List<string> answers;
    
    public int matrix;
    
    public string hint;
}


public class StaticData : XScriptableObject
{
	[XAttribute]
    public static StaticData self;
    
    public List<SD_Picker>	pickers;
    public List<SD_Level>	global_levels;	
    
    /// <summary>
    /// Uppercased word set filled by ParseExtraWord; every value added there is false, and lookups
    /// use the keys.
    /// </summary>
    public Dictionary<string, bool> extra_words;
    /// <summary>
    /// The same words grouped by first letter in file order, for example 'C' holding CAT and CAR.
    /// </summary>
    public Dictionary<char, List<string>> extra_wordByIndex; //额外的词库
    public List<SD_DailyLevel> daily_levels;
	public List<SD_Level> PVPLevels = new List<SD_Level>();
    /// <summary>
    /// "A_" or "B_", chosen by ParseLevelJson from HasPurchased.
    /// </summary>
    public string GameModePrefix = "A_";

    // 初始化

    public StaticData()
	{
	}

	
    /// <summary>
    /// Collections are recreated on each call, so earlier parsed data is dropped, except PVPLevels.
    /// </summary>
    public void Init()
    {
        self = this;

        this.pickers = new List<SD_Picker>();
        this.global_levels = new List<SD_Level>();
        this.extra_words = new Dictionary<string, bool>();
        this.extra_wordByIndex = new Dictionary<char, List<string>>();
        this.daily_levels = new List<SD_DailyLevel>();

        ParseLevelJson();
        ParseExtraWord();
        ParseDailyLevels();
		ParsePVELevel();
    }
    
    /// <summary>
    /// Expects a top-level array of pickers (picker_name, picker_color, packs); each pack has
    /// pack_name, pack_suffix and levels, and each level has letter, word and an optional
    /// common_letter. Entries missing a required field are logged and skipped, so later indices
    /// shift down. Letters and answers are uppercased. pickers and global_levels are cleared first,
    /// so a second call replaces instead of appending.
    /// </summary>
    public void ParseLevelJson()
    {
        TextAsset asset = null;

        // Purchasers get the HardWord set and the B_ prefix; everyone else gets MainWord and A_.
        if (OverallScript.self.profile.HasPurchased)
        {
            asset = Data.DataTable.Inst.HardWord;
            GameModePrefix = "B_";
        }
        else
        {
            asset = Data.DataTable.Inst.MainWord;
            GameModePrefix = "A_";
        }
        LitJson.JsonData jsd = LitJson.JsonMapper.ToObject(asset.text);
        
        if (jsd == null)
        {
            Debug.LogError("关卡数据错误 Parse failed!");
            return;
        }
        
        LitJson.JsonData array = jsd;
        if (array == null)
        {
            Debug.LogError("关卡数据错误 top element is not array!");
            return;
        }
        

        this.pickers.Clear();
        this.global_levels.Clear();
        
        //遍历 pickers
        for (int i = 0; i < array.Count; i++)
        {
            LitJson.JsonData o = array[i];
            
            if ((o["picker_name"] == null)
                || (o["picker_color"] == null)
                || (o["packs"] == null))
            {
                Debug.LogError("关卡数据错误 PICKER element error! picker = " + i);
                continue;
            }
            
            SD_Picker np_picker = new SD_Picker();
            np_picker.name = o["picker_name"].OutString;
            np_picker.color = o["picker_color"].OutString;
            // The picker is listed before its packs are parsed, so a picker whose packs are all
            // invalid still appears, with an empty pack list.
            this.pickers.Add(np_picker);
            
            np_picker.packs = new List<SD_Pack>();
            
            for (int j = 0; j < o["packs"].Count; j++)
            {
                LitJson.JsonData pk = o["packs"][j];
                if ((pk["pack_name"] == null)
                    || (pk["pack_suffix"] == null)
                    || (pk["levels"] == null))
                {
                    Debug.LogError("关卡数据错误 PACK element error! picker = "
                                   + i + "  pack = " + j);
                    continue;
                }

                SD_Pack np_pack = new SD_Pack();
                np_pack.name = pk["pack_name"].OutString;
                np_pack.pack_suffix = pk["pack_suffix"].OutString;
                np_picker.packs.Add(np_pack);
                np_pack.levels = new List<SD_Level>();
                
                for (int k = 0; k < pk["levels"].Count; k++)
                {
                    LitJson.JsonData k_l = pk["levels"][k];
                    if ((k_l["letter"] == null)
                        || (k_l["word"] == null))
                    {
                        Debug.LogError("关卡数据错误 LEVEL element error! picker = "
                                       + i + "  pack = " + j + " level = " + k);
                        continue;
                    }
                    
                    SD_Level np_level = new SD_Level();

                    np_level.all_letters = k_l["letter"].OutString;
                    np_level.all_letters = np_level.all_letters.ToUpper();
                    
                    np_level.common_letter = k_l["common_letter"].OutString;
                    if (np_level.common_letter == null)
                        np_level.common_letter = string.Empty;
                    
                    np_level.common_letter = np_level.common_letter.ToUpper();
     
                    np_level.answers = new List<string>();
                    
                    np_pack.levels.Add(np_level);

                    for (int l = 0; l < k_l["word"].Count; l++)
                    {
                        string an = k_l["word"][l].OutString;
                        np_level.answers.Add(an.ToUpper());
                    }

					// globalInd is the count before adding, which equals the new index: with 3
					// levels in the first pack, the first level of the second pack gets 3. Skipped
					// levels take no number.
					np_level.globalInd = this.global_levels.Count;
					this.global_levels.Add(np_level);
                
					// k is the index within the pack and is used only in the warning text.
					if (Application.isEditor)
					{
						np_level.TestLevel(np_picker.name, np_pack.name, k);
					}
                }
            }
        }
    }

	/// <summary>
	/// Reads a flat array of levels from PVPWord and uppercases letters, common_letter and words as
	/// ParseLevelJson does; globalInd stays 0. New levels are appended to PVPLevels, which Init
	/// does not reset.
	/// </summary>
	public void ParsePVELevel()
	{
		TextAsset asset = Data.DataTable.Inst.PVPWord;
		LitJson.JsonData jsd = LitJson.JsonMapper.ToObject(asset.text);
		LitJson.JsonData array = jsd;
		if (array == null)
		{
			Debug.LogError("关卡数据错误 top element is not array!");
			return;
		}
		for (int i = 0; i < array.Count; i++)
		{
			LitJson.JsonData o = array[i];
			SD_Level np_level = new SD_Level();
			np_level.all_letters = o["letter"].OutString;
			np_level.all_letters = np_level.all_letters.ToUpper();
			np_level.common_letter = o["common_letter"].OutString;
			if (np_level.common_letter == null)
				np_level.common_letter = string.Empty;
			np_level.common_letter = np_level.common_letter.ToUpper();
			np_level.answers = new List<string>();
			for (int l = 0; l < o["word"].Count; l++)
			{
				string an = o["word"][l].OutString;
				np_level.answers.Add(an.ToUpper());
			}
			this.PVPLevels.Add(np_level);
		}
	}

    /// <summary>
    /// Passes the profile's comp_picker, comp_pack and comp_level to MainGame.GetNextLevel and
    /// returns the name of the picker at the index it yields, or an empty string when that index is
    /// past the last picker.
    /// </summary>
    public string GetCharacterTitle()
    {
        int resultPickInd = 0;
        int resultPackInd = 0;
        int resultLevel = 0;
        Profile pf = OverallScript.self.profile;
        MainGame.GetNextLevel(pf.comp_picker, pf.comp_pack, pf.comp_level, out resultPickInd, out resultPackInd, out resultLevel);
        SD_Picker sp = StaticData.self.TryGetPicker(resultPickInd);
        if (sp != null)
            return sp.name;

        return string.Empty;
    }

    public SD_Picker TryGetPicker(int pickerInd)
    {
        
        // pickerInd must be non-negative; an index at or past Count gives null.
        if (this.pickers.Count > pickerInd)
        {
            return this.pickers[pickerInd];
        }
        
        return null;
    }

    public SD_Pack TryGetPack(int pickerInd, int packInd)
    {
        SD_Picker np_p = this.TryGetPicker(pickerInd);
        if (np_p == null)
            return null;
        
        if (np_p.packs.Count > packInd)
        {
            return np_p.packs[packInd];
        }
        
        return null;
    }

    public SD_Level TryGetLevel(int pickerInd, int packInd, int levelInd)
    {
        // Negative levels, such as the -1 comp_level from NewGame, return null before any list is
        // touched.
        if (levelInd < 0)
        {
            return null;
        }
        
        SD_Pack np_pc = this.TryGetPack(pickerInd, packInd);
        if (np_pc == null)
            return null;
        
        if (np_pc.levels.Count > levelInd)
        {
            return np_pc.levels[levelInd];
        }
        
        return null;
    }
    
    public SD_Level TryGetPVELevel()
    {
		// The int overload of Random.Range excludes its maximum, so index runs from 0 to Count-1;
		// PVPLevels must not be empty.
		int index = Random.Range(0, PVPLevels.Count);
        return PVPLevels[index];
    }

    /// <summary>
    /// Each line is one word, uppercased; duplicates and words of one character or less are
    /// skipped. For example, lines cat, car, a, cat give CAT and CAR, both under 'C'. A missing
    /// asset leaves both collections empty.
    /// </summary>
    public void ParseExtraWord()
    {
        TextAsset asset = Data.DataTable.Inst.ExtraWord;
        if (asset != null)
        {
            string all_words = asset.text;
            string[] lines = all_words.Split('\n');
            
            for (int i = 0; i < lines.Length; i++)
            {
                string w = lines[i];
                w = w.ToUpper();
                
                if (this.extra_words.ContainsKey(w))
                    continue;
                    
                if (w.Length > 1)
                {
                    this.extra_words.Add(w, false);
                    
                    char w1 = w[0];
                    if (this.extra_wordByIndex.ContainsKey(w1) == false)
                    {
                        this.extra_wordByIndex.Add(w1, new List<string>());
                    }
                    this.extra_wordByIndex[w1].Add(w);
                }
            }
        }
    }
    
    /// <summary>
    /// Entries need matrix, letters and hint. Index is the position in the JSON array, not in
    /// daily_levels, so if entry 2 is skipped, daily_levels[2] gets an Index of 3.
    /// </summary>
    public void ParseDailyLevels()
    {
        TextAsset asset = Data.DataTable.Inst.DailyChallenge;
        if (asset == null)
        {
            return;
        }
        LitJson.JsonData jsd = LitJson.JsonMapper.ToObject(asset.text);
        
        if (jsd == null)
        {
            Debug.LogError("Daily JSON Parse failed!");
            return;
        }
        
        LitJson.JsonData array = jsd;
        
        if (array == null)
        {
            Debug.LogError("Daily JSON top element is not array!");
            return;
        }
        
        for (int i = 0; i < array.Count; i++)
        {
            LitJson.JsonData o = array[i];
            if ((o["matrix"] == null)
                || (o["letters"] == null)
                || (o["hint"] == null))
            {
                Debug.LogError("关卡数据错误 DAILY CHALLENGE Level error! ind = "
                               + i + " hint = " + o["hint"] + "letters = " + o["letters"]);
                continue;
            }
            
            SD_DailyLevel np_level = new SD_DailyLevel();
            np_level.Index = i;
            np_level.matrix = o["matrix"].OutInt;
            np_level.letters = o["letters"].OutString;
            np_level.letters = np_level.letters.ToUpper();
            
            np_level.hint = o["hint"].OutString;        
            np_level.answers = new List<string>();

            for (int l = 0; l < o["answers"].Count; l++)
            {
                string an = o["answers"][l].OutString;
                np_level.answers.Add(an.ToUpper());
            }

            this.daily_levels.Add(np_level);
        }
    }
}
