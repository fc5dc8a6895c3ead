/*
 * Plays the 3-by-3 test level through Game's helpers and checks what GridGame shows and records:
 * answer rows, shown cells, the line colour, the last sound, and the profile's coins and progress.
 * Each test acts in the order a player would. Later assertions depend on the state that earlier
 * swipes, hints and resets left behind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GridTests
{
    [Fact]
    public void ANewAnswerFillsItsRowHidesItsLettersAndPlaysRightWord()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);

        // Cells 0, 1 and 2 spell CAT, the first answer, so row 0 fills with its letters spaced
        // apart.
        Game.Swipe(grid, 0, 1, 2);

        Assert.Equal("C A T", Game.Row(grid, 0));
        Assert.Equal("_ _ _", Game.Row(grid, 1));
        Assert.False(Game.Shown(grid, 0) || Game.Shown(grid, 1) || Game.Shown(grid, 2));
        Assert.True(Game.Shown(grid, 3));
        Assert.Equal("SID5_right_word_a", Game.LastSound);
        Assert.Equal(Color.green, grid.lineDrawer.color);
    }

    [Fact]
    public void OnlyANeighbourJoinsDraggingBackDropsTheLastAndOneLetterCountsForNothing()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);

        grid.OnPointerDown(Game.At(grid, 0));
        // Cell 2 is not next to cell 0 in a 3-by-3 grid, so this drag adds nothing.
        grid.OnDrag(Game.At(grid, 2));
        Assert.Equal("C", grid.tempLetters.text.text);
        grid.OnDrag(Game.At(grid, 1));
        Assert.Equal("CA", grid.tempLetters.text.text);
        // Moving back onto cell 0, the letter before the last, drops A rather than adding C a
        // second time.
        grid.OnDrag(Game.At(grid, 0));
        Assert.Equal("C", grid.tempLetters.text.text);
        // Releasing with a single letter checks nothing: no row fills, cell 0 stays shown, the
        // line stays white and progress stays 0.
        grid.OnPointerUp(Game.At(grid, 0));

        Assert.Equal("_ _ _", Game.Row(grid, 0));
        Assert.True(Game.Shown(grid, 0));
        Assert.Equal(Color.white, grid.lineDrawer.color);
        Assert.Equal(0, game.profile.inday_progess);
    }

    [Fact]
    public void AFoundAnswerDoesNotCountTwiceAndAWrongWordShakesInTheWrongColour()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);

        Game.Swipe(grid, 0, 1, 2);
        // Cells 6–8 spell CAT again. Since CAT is already found, the word counts as repeated,
        // shows yellow, and its cells stay shown.
        Game.Swipe(grid, 6, 7, 8);
        Assert.Equal("SID7_repeated_word", Game.LastSound);
        Assert.Equal(Color.yellow, grid.lineDrawer.color);
        Assert.True(Game.Shown(grid, 6));
        Assert.Equal(0, game.profile.inday_progess);

        // Cells 3, 6 and 7 are neighbours in turn and spell OCA, which is not an answer.
        Game.Swipe(grid, 3, 6, 7);
        Assert.Equal("SID6_wrong_word", Game.LastSound);
        Assert.Equal(game.line_colors[2], grid.lineDrawer.color);
        Assert.True(Game.Shown(grid, 3));
        Assert.Equal(string.Empty, grid.tempLetters.text.text);
    }

    [Fact]
    public void FinishingALevelPaysSavesAndItsPopupOpensTheDaysNextLevel()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);
        int coins = game.profile.coins;

        Game.Swipe(grid, 0, 1, 2);
        // OWL is the last answer, so the level ends: inday_progess goes from 0 to 1 and
        // DC_LEVEL_COINS is added. dc_days stays empty, since only the day's third finish records
        // it.
        Game.Swipe(grid, 3, 4, 5);
        Assert.Equal(1, game.profile.inday_progess);
        Assert.Equal(coins + ConstData.DC_LEVEL_COINS, game.profile.coins);
        Assert.Empty(game.profile.dc_days);

        var popup = (PopupLevelComplete)game.uis.popups[0];
        Assert.False(popup.gameObject.activeSelf);
        // The popup is still hidden right after the win. It shows within 60 frames, which is two
        // seconds at Engine.FrameTime of 1/30.
        Game.Frames(60);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Contains("SID11_levelWin", Game.Sounds.Select(c => c.name));
        Assert.Contains("1/3", popup.txt_title.text);
        Assert.Equal(1, PlayerPrefs.GetInt("inday_progess"));

        popup.OnClickContinue();
        // The day's levels are consecutive entries starting at GetDay(today) * 3, wrapping round
        // the list. For example, day 5 with 20 levels gives entries 15, 16 and 17, and Continue
        // opens 16.
        var next = StaticData.self.daily_levels[(Profile.GetDay(game.today) * 3 + 1) % StaticData.self.daily_levels.Count];
        Assert.EndsWith(" - 2", grid.txt_level.text);
        Assert.Equal(next.hint, grid.txt_hint.text);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void LeftShiftSpaceFinishesAtOnceAndTheThirdLevelRecordsTheDay()
    {
        var game = Game.Start();
        // Two of the day's levels are already done, so finishing this one is the third.
        game.profile.inday_progess = 2;
        Game.OpenTestLevel(game);

        // The keys are held for exactly the next Step, which runs every Update before
        // Input.EndFrame clears them.
        Input.Press(KeyCode.LeftShift, KeyCode.Space);
        Engine.Step();

        Assert.Equal(3, game.profile.inday_progess);
        Assert.Equal(new List<System.DateTime> { game.today }, game.profile.dc_days);
    }

    [Fact]
    public void AHintIsPaidForAndShowsALetterInTheLeastHintedUnfinishedRow()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);
        int coins = game.profile.coins;

        // Both rows start with no hint, and the first one goes to row 0 (CAT).
        grid.Hint();
        Assert.Equal("C _ _", Game.Row(grid, 0));
        Assert.Equal(coins - Data.DataTable.Inst.HintCost, game.profile.coins);
        Assert.Equal(1, game.profile.HintUsed);
        Assert.Equal("SID9_hint", Game.LastSound);

        // Row 0 now has one hint and row 1 none, so this hint goes to OWL. Once OWL is found, the
        // third hint returns to row 0 and shows its A.
        grid.Hint();
        Assert.Equal("O _ _", Game.Row(grid, 1));
        Game.Swipe(grid, 3, 4, 5);
        grid.Hint();
        Assert.Equal("C A _", Game.Row(grid, 0));
        Assert.Equal("O W L", Game.Row(grid, 1));
    }

    [Fact]
    public void AHintWithoutCoinsOffersTheStarterKitToANewPlayerElseTheShop()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);
        // One coin short of a hint.
        game.profile.coins = Data.DataTable.Inst.HintCost - 1;

        grid.Hint();
        Assert.True(game.uis.popups[(int)UIPopup.STARTER_KIT].gameObject.activeSelf);
        Assert.NotEqual(System.DateTime.MinValue, game.profile.startKit_triggerTime);

        game.profile.startKit_anyPurchased = true;
        // After a purchase, the shop opens instead. Neither hint attempt spent coins or revealed a
        // letter.
        grid.Hint();
        Assert.True(game.uis.popups[(int)UIPopup.SHOP].gameObject.activeSelf);
        Assert.False(game.uis.popups[(int)UIPopup.STARTER_KIT].gameObject.activeSelf);
        Assert.Equal("_ _ _", Game.Row(grid, 0));
        Assert.Equal(Data.DataTable.Inst.HintCost - 1, game.profile.coins);
    }

    [Fact]
    public void ResetBringsTheLettersBackAndBlanksTheRowsButKeepsTheirHints()
    {
        var game = Game.Start();
        var grid = Game.OpenTestLevel(game);
        grid.Hint();
        Game.Swipe(grid, 3, 4, 5);

        // All nine cells show again and the found OWL row blanks, but row 0 keeps its hinted C.
        grid.Reset();

        Assert.True(Enumerable.Range(0, 9).All(i => Game.Shown(grid, i)));
        Assert.Equal("C _ _", Game.Row(grid, 0));
        Assert.Equal("_ _ _", Game.Row(grid, 1));
        // OWL can be found again after Reset, and it counts as a new right word rather than a
        // repeat.
        Game.Swipe(grid, 3, 4, 5);
        Assert.Equal("SID5_right_word_a", Game.LastSound);
    }

    [Fact]
    public void ShuffleListShufflesTheLettersInPlace()
    {
        var game = Game.Start();
        var letters = "ABCDEFGHIJ".ToList();
        var orders = new HashSet<string>();
        for (int i = 0; i < 10; i++)
        {
            // ShuffleList reorders the list passed by ref, and each of the ten rounds must keep
            // the same ten letters.
            game.gridGame.ShuffleList(ref letters);
            Assert.Equal("ABCDEFGHIJ", new string(letters.OrderBy(c => c).ToArray()));
            orders.Add(new string(letters.ToArray()));
        }
        // A list that never moved would give a single order across all ten rounds.
        Assert.True(orders.Count > 1);
    }
}
