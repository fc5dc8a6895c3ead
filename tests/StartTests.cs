/*
 * Runs the Example program's entry point with standard input and output redirected, and checks the
 * first screen, the save carried between two runs, and the sound settings. RunExample passes the
 * save path as the only argument and the commands as input lines. It restores the console even
 * when the example throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>Runs the example with the commands typed in; gives what it printed.</summary>
    static string RunExample(string save, string commands)
    {
        var oldIn = Console.In;
        var oldOut = Console.Out;
        var screen = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(screen);
        try
        {
            // The assembly is loaded by name. Invoke wraps any exception from the entry point in
            // TargetInvocationException.
            Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new[] { save } });
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
        return screen.ToString();
    }

    [Fact]
    public void TheExampleOpensTodaysDailyLevelAndItsSaveCarriesOver()
    {
        Game.Start();
        string save = Path.GetTempFileName();
        // GetTempFileName creates the file, so deleting it leaves a fresh path with no save on it
        // for the first run.
        File.Delete(save);
        try
        {
            string first = RunExample(save, "hint\nquit\n");
            var today = OverallScript.self.today;
            // The day's first level is entry GetDay(today) * 3, wrapped by the list's length.
            var level = StaticData.self.daily_levels[(Profile.GetDay(today) * 3) % StaticData.self.daily_levels.Count];
            // The first screen ends at the first blank line.
            string start = first.Substring(0, first.IndexOf("\n\n"));
            Assert.Contains("Coins: 200\nLevel: " + today.ToString("MMM") + " " + today.Day + " - 1\nHint: " + level.hint + "\n", start);
            Assert.Equal(level.answers.Count, start.Split("Answer: ").Length - 1);
            // 200 coins less one hint leaves 175, so a hint costs 25 here.
            Assert.Contains("Coins: 175", first);

            string second = RunExample(save, "quit\n");
            // The second run starts from the first run's save.
            Assert.StartsWith("Coins: 175\n", second);
        }
        finally
        {
            File.Delete(save);
        }
    }

    [Fact]
    public void PlaySFXPlaysTheClipOfItsSidAndNothingWhileMuted()
    {
        Game.Start();
        var sfx = Singleton<SFXManager>.self;

        sfx.PlaySFX(SFXManager.SID9_hint);
        sfx.PlayNormalClick();
        // The AudioSource keeps both clips in the order they were played.
        Assert.Equal(new[] { "SID9_hint", "SID3_normal_click" }, Game.Sounds.Select(c => c.name));

        // Stop empties the kept clips, so the muted play below is checked against an empty list.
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
        // The scene is loaded again after the setting is stored, then one frame lets the new
        // SFXManager start with it.
        MainScene.Load();
        Engine.Step();

        Assert.True(Singleton<SFXManager>.self.mute);
    }
}
