/*
 * Checks Profile's saving and loading through the stub's in-memory PlayerPrefs. A profile saved
 * with SaveGame reaches the prefs on the fifth Update. TryLoadGame_Merge reads either the keyed
 * values or a legacy binary save, stored as base64 under WORD*5. SaveLegacy writes that binary
 * record field by field for the migration to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    /// <summary>A legacy "WORD*5" save, cut after the given number of bytes.</summary>
    static void SaveLegacy(int picker, int pack, int level, int keepBytes = int.MaxValue)
    {
        var bytes = new MemoryStream();
        var w = new BinaryWriter(bytes);
        w.Write(321); // coins
        w.Write(7);   // xp
        // Six flags, the first two true. The migrated profile is expected to have has_noAds and
        // mute_sound set.
        foreach (bool b in new[] { true, true, false, false, false, false })
            w.Write(b);
        w.Write(0);
        w.Write(0);
        w.Write(0);   // comp_picker
        w.Write(1);   // comp_pack
        w.Write(0);   // comp_level
        // Each string is written as an int byte count, then its UTF-8 bytes. The test expects
        // CAT*ACT to become suspen_words CAT and ACT, and suspen_hints to stay empty.
        foreach (string s in new[] { "CAT*ACT", "C*A" })
        {
            w.Write(Encoding.UTF8.GetByteCount(s));
            w.Write(Encoding.UTF8.GetBytes(s));
        }
        // Picker, pack and level name a level that TryGetLevel resolves to a globalInd.
        w.Write(picker);
        w.Write(pack);
        w.Write(level);
        var blob = bytes.ToArray();
        // The blob is cut before encoding. Coins, xp, six flags and five ints take 4 + 4 + 6 + 20
        // = 34 bytes, so keeping 30 ends right after comp_pack, before comp_level.
        PlayerPrefs.SetString("WORD*5", Convert.ToBase64String(blob, 0, Math.Min(keepBytes, blob.Length)));
    }

    [Fact]
    public void ASavedProfileIsWrittenAfterFiveUpdatesAndLoadsBack()
    {
        Game.Start();
        var pf = new Profile();
        pf.NewGame();
        pf.coins = 123;
        pf.mute_sound = true;
        pf.UserName = "Ann";
        pf.dc_days.Add(new DateTime(2026, 12, 14));
        // An empty word must survive the round trip as one entry.
        pf.suspen_words.Add("");
        pf.SaveGame();
        // After SaveGame, four Updates still leave no coins key, and the fifth writes the save.
        for (int i = 0; i < 4; i++)
            pf.Update();
        Assert.False(PlayerPrefs.HasKey("coins"));
        pf.Update();

        var loaded = new Profile();
        loaded.TryLoadGame_Merge();
        Assert.Equal(123, loaded.coins);
        Assert.True(loaded.mute_sound);
        Assert.Equal("Ann", loaded.UserName);
        Assert.Equal(new List<DateTime> { new DateTime(2026, 12, 14) }, loaded.dc_days);
        Assert.Equal(new List<string> { "" }, loaded.suspen_words);
        Assert.Empty(loaded.extra_words);
        Assert.Equal(DateTime.MinValue, loaded.dc_firstDay);
        Assert.Equal(pf.TrioPkgTime, loaded.TrioPkgTime);
    }

    [Fact]
    public void TheLegacySaveIsMigratedAndItsKeyDeleted()
    {
        Game.Start();
        SaveLegacy(0, 1, 1);

        var pf = new Profile();
        pf.TryLoadGame_Merge();

        Assert.Equal(321, pf.coins);
        Assert.True(pf.has_noAds && pf.mute_sound);
        Assert.Equal(1, pf.comp_pack);
        Assert.Equal(new List<string> { "CAT", "ACT" }, pf.suspen_words);
        Assert.Empty(pf.suspen_hints);
        Assert.Equal(StaticData.self.TryGetLevel(0, 1, 1).globalInd, pf.suspen_globalId);
        Assert.False(PlayerPrefs.HasKey("WORD*5"));
        // Quit before any Update: the migrated save is already written.
        var next = new Profile();
        next.TryLoadGame_Merge();
        Assert.Equal(321, next.coins);

        // With level 9, for which the test expects no level, suspen_globalId becomes -1.
        SaveLegacy(0, 1, 9);
        pf.TryLoadGame_Merge();
        Assert.Equal(-1, pf.suspen_globalId);
    }

    [Fact]
    public void ACutLegacySaveGivesUpAndTheKeyedSaveLoadsOverNewGame()
    {
        Game.Start();
        // Both legacy saves here are expected to fail, with the keyed values merged over a new
        // game instead.
        SaveLegacy(0, 0, 0, keepBytes: 30);
        PlayerPrefs.SetInt("xp", 55);
        PlayerPrefs.SetInt("coins", -50);

        var pf = new Profile();
        pf.TryLoadGame_Merge();

        Assert.Equal(55, pf.xp);
        // xp 55 is taken, but coins -50 is not, so the new game's 200 remains.
        Assert.Equal(200, pf.coins);
        Assert.Equal("DefaultName", pf.UserName);
        // A failed migration keeps the WORD*5 key.
        Assert.True(PlayerPrefs.HasKey("WORD*5"));

        // Text that is not base64 fails too, and the keyed xp still loads.
        PlayerPrefs.SetString("WORD*5", "not base64!");
        pf.TryLoadGame_Merge();
        Assert.Equal(55, pf.xp);
    }
}
