using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartOpensTodaysDailyLevel()
    {
        var game = Game.Start();
        var grid = game.gridGame;
        var level = StaticData.self.daily_levels[(Profile.GetDay(game.today) * 3) % StaticData.self.daily_levels.Count];

        Assert.True(grid.gameObject.activeSelf);
        Assert.Equal(game.today.ToString("MMM") + " " + game.today.Day + " - 1", grid.txt_level.text);
        Assert.Equal(level.hint, grid.txt_hint.text);
        Assert.Equal(level.answers.Count, grid.answerGroup.answer_rows.Count);
        Assert.Equal(level.letters.Length, grid.letter_container.childCount);
        Assert.Equal(Data.DataTable.Inst.InitCoinCount.ToString(), game.txt_coins.text);
        Assert.Equal(game.today, game.profile.inday_date);
    }

    [Fact]
    public void PlaySFXPlaysTheClipOfItsSidAndNothingWhileMuted()
    {
        Game.Start();
        var sfx = Singleton<SFXManager>.self;

        sfx.PlaySFX(SFXManager.SID9_hint);
        sfx.PlayNormalClick();
        Assert.Equal(new[] { "SID9_hint", "SID3_normal_click" }, Game.Sounds.Select(c => c.name));

        sfx.StopAllSFX();
        sfx.mute = true;
        sfx.PlaySFX(SFXManager.SID9_hint);
        Assert.Empty(Game.Sounds);
    }

    [Fact]
    public void MuteFollowsTheSavedSettingAtTheStart()
    {
        Game.Start();
        PlayerPrefs.SetInt("mute_sound", 1);
        MainScene.Load();
        Engine.Step();

        Assert.True(Singleton<SFXManager>.self.mute);
    }
}
