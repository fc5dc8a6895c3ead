using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Saves and loads values through PlayerPrefs, each under its own key. LoadValue leaves the value
/// as it is when the key is missing. A list keeps its count under the key and its items under
/// key_0, key_1, ...; a DateTime keeps its ticks.
/// </summary>
public class GameSave
{
	protected void SaveValue(int value, string key)
	{
		PlayerPrefs.SetInt(key, value);
	}

	protected void SaveValue(bool value, string key)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	protected void SaveValue(string value, string key)
	{
		PlayerPrefs.SetString(key, value);
	}

	protected void SaveValue(DateTime value, string key)
	{
		PlayerPrefs.SetString(key, value.Ticks.ToString());
	}

	protected void SaveValue(List<string> value, string key)
	{
		PlayerPrefs.SetInt(key, value.Count);
		for (int i = 0; i < value.Count; i++)
		{
			PlayerPrefs.SetString(key + "_" + i, value[i]);
		}
	}

	protected void SaveValue(List<DateTime> value, string key)
	{
		SaveValue(value.ConvertAll(d => d.Ticks.ToString()), key);
	}

	protected void LoadValue(ref int value, string key)
	{
		if (PlayerPrefs.HasKey(key))
			value = PlayerPrefs.GetInt(key);
	}

	protected void LoadValue(ref bool value, string key)
	{
		if (PlayerPrefs.HasKey(key))
			value = PlayerPrefs.GetInt(key) != 0;
	}

	protected void LoadValue(ref string value, string key)
	{
		if (PlayerPrefs.HasKey(key))
			value = PlayerPrefs.GetString(key);
	}

	protected void LoadValue(ref DateTime value, string key)
	{
		if (PlayerPrefs.HasKey(key))
			value = new DateTime(long.Parse(PlayerPrefs.GetString(key)));
	}

	protected void LoadValue(ref List<string> value, string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return;

		int count = PlayerPrefs.GetInt(key);
		value = new List<string>();
		for (int i = 0; i < count; i++)
		{
			value.Add(PlayerPrefs.GetString(key + "_" + i));
		}
	}

	protected void LoadValue(ref List<DateTime> value, string key)
	{
		List<string> ticks = null;
		LoadValue(ref ticks, key);
		if (ticks != null)
			value = ticks.ConvertAll(t => new DateTime(long.Parse(t)));
	}
}
