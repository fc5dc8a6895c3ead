/*
 * Tests for the static game data: loading the bundled word sets, skipping malformed JSON entries
 * with logged errors, building the extra-word dictionary, and naming the character title from
 * profile progress. Most tests call Game.Start first. The loading tests then replace the
 * DataTable.Inst text assets with small inline JSON or word lists and run Init on a fresh
 * StaticData, so only the entries written in the test are loaded.
 */
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

public class StaticDataTests
{
    [Fact]
    public void InitLoadsTheMainSetTheExtraWordsTheDailyAndThePvpLevels()
    {
        Game.Start();
        var sd = StaticData.self;

        Assert.Equal("A_", sd.GameModePrefix);
        Assert.Equal(new[] { "Apprentice", "Scholar" }, sd.pickers.Select(p => p.name));
        // Every global level's globalInd must equal its position in global_levels, counting up
        // from 0.
        Assert.Equal(Enumerable.Range(0, sd.global_levels.Count), sd.global_levels.Select(l => l.globalInd));
        Assert.Equal("O", sd.TryGetLevel(0, 1, 0).common_letter);
        Assert.Equal(string.Empty, sd.TryGetLevel(0, 0, 0).common_letter);
        Assert.Equal(new[] { "ACT", "CAT" }, sd.TryGetLevel(0, 0, 0).answers);
        // Out-of-range indices give null rather than throwing, whether negative (level -1) or past
        // the end (pack 2, picker 2).
        Assert.Null(sd.TryGetLevel(0, 0, -1));
        Assert.Null(sd.TryGetPack(0, 2));
        Assert.Null(sd.TryGetPicker(2));
        Assert.True(sd.extra_words.ContainsKey("ACE"));
        Assert.NotEmpty(sd.daily_levels);
        Assert.Contains(sd.TryGetPVELevel(), sd.PVPLevels);
    }

    [Fact]
    public void MalformedEntriesAreSkippedWithAnErrorAndTheEditorWarnsOfImpossibleAnswers()
    {
        Game.Start();
        // The first picker has no picker_name, pack "no levels" has no levels array, and level 0
        // has no letter, so each is dropped. Answers come back upper-cased.
        DataTable.Inst.MainWord = new TextAsset(@"[
            {""picker_color"": ""#000"", ""packs"": []},
            {""picker_name"": ""P"", ""picker_color"": ""#000"", ""packs"": [
                {""pack_name"": ""no levels"", ""pack_suffix"": ""A""},
                {""pack_name"": ""K"", ""pack_suffix"": ""B"", ""levels"": [
                    {""word"": [""x""]},
                    {""letter"": ""abc"", ""word"": [""cab"", ""abd""]}]}]}]");
        // The first daily entry has no hint or answers, so only the second one survives.
        DataTable.Inst.DailyChallenge = new TextAsset(@"[{""matrix"": 2, ""letters"": ""abcd""}, {""matrix"": 2, ""letters"": ""abcd"", ""hint"": ""h"", ""answers"": [""ab""]}]");
        // The impossible-answer check is expected in editor mode, so this flag is set before Init
        // runs.
        Application.isEditor = true;

        var sd = new StaticData();
        string log = Game.Logs(sd.Init);

        Assert.Equal("P", sd.pickers.Single().name);
        Assert.Equal("K", sd.pickers[0].packs.Single().name);
        Assert.Equal(new[] { "CAB", "ABD" }, sd.pickers[0].packs[0].levels.Single().answers);
        Assert.Equal(0, sd.global_levels.Single().globalInd);
        Assert.Equal("h", sd.daily_levels.Single().hint);
        Assert.Contains("PICKER element error! picker = 0", log);
        Assert.Contains("PACK element error! picker = 1  pack = 0", log);
        // Error indices count positions in the raw JSON, including dropped entries, so the kept
        // picker P is reported as picker 1 and pack K as pack 1.
        Assert.Contains("LEVEL element error! picker = 1  pack = 1 level = 0", log);
        Assert.Contains("DAILY CHALLENGE Level error! ind = 0", log);
        // ABD needs a D, which the letters "abc" do not contain.
        Assert.Contains("impossible answer (ABD)", log);
    }

    [Fact]
    public void ExtraWordsDropDuplicatesAndOneLetterLines()
    {
        Game.Start();
        // "a" is one letter, "CAT" repeats "cat" once both are upper-cased, and the blank line is
        // empty, so three words remain.
        DataTable.Inst.ExtraWord = new TextAsset("a\ncat\nCAT\n\ncow\ndog");
        var sd = new StaticData();
        sd.Init();

        Assert.Equal(new[] { "CAT", "COW", "DOG" }, sd.extra_words.Keys);
        // extra_wordByIndex groups the kept words by first letter in input order.
        Assert.Equal(new[] { "CAT", "COW" }, sd.extra_wordByIndex['C']);
    }

    [Fact]
    public void TheCharacterTitleNamesThePickerOfTheNextLevel()
    {
        var game = Game.Start();
        var pf = game.profile;

        Assert.Equal("Apprentice", StaticData.self.GetCharacterTitle());
        pf.comp_pack = 1;
        pf.comp_level = 1;
        Assert.Equal("Scholar", StaticData.self.GetCharacterTitle());
        pf.comp_picker = 1;
        pf.comp_pack = 0;
        // With comp_picker 1, comp_pack 0 and comp_level still 1, the method returns an empty
        // string instead of a picker name.
        Assert.Equal(string.Empty, StaticData.self.GetCharacterTitle());
    }
}
