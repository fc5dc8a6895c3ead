/*
 * Helpers that reset the game's shared state, load the main scene and drive it the way a player's
 * touches and frames would. Every test begins with Start, which runs one frame so that Awake and
 * Start have run before the test acts. Swipes send GridGame pointer events placed on the letter
 * cells' positions, and the other helpers read back rows, cells and sounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The game keeps statics (OverallScript.self, StaticData.self, Singleton<T>.self, PlayerPrefs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, and plays it as a player would.</summary>
static class Game
{
    public static OverallScript Start()
    {
        // Setting file to null drops every stored key. Each test therefore begins without a save,
        // and Save keeps values only in memory.
        PlayerPrefs.file = null;
        Application.isEditor = false;
        DataTable.Inst = new DataTable();
        var game = MainScene.Load();
        Engine.Step();
        return game;
    }

    /// <summary>Rows CAT, OWL and CAT again; the answers are CAT and OWL.</summary>
    public static GridGame OpenTestLevel(OverallScript game)
    {
        // Cells are numbered row by row. Cells 0–2 spell CAT, 3–5 spell OWL and 6–8 spell CAT
        // again, and the tests pass these indices to Swipe.
        var level = new SD_DailyLevel { matrix = 3, letters = "CATOWLCAT", hint = "Test", answers = new List<string> { "CAT", "OWL" } };
        game.gridGame.PrepareForDailyLevel(level, game.profile.inday_progess);
        return game.gridGame;
    }

    public static PointerEventData At(GridGame grid, int cell)
    {
        // The cell's world position is used as the screen point, because the stub's Camera and
        // RectTransformUtility treat both as one space.
        return new PointerEventData { position = grid.letter_container.GetChild(cell).position };
    }

    public static void Swipe(GridGame grid, params int[] cells)
    {
        grid.OnPointerDown(At(grid, cells[0]));
        for (int i = 1; i < cells.Length; i++)
            grid.OnDrag(At(grid, cells[i]));
        // Release happens on the last cell, so a one-cell swipe is only a press and a release.
        grid.OnPointerUp(At(grid, cells[cells.Length - 1]));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    /// <summary>
    /// These are the clips the SFXManager's AudioSource still holds, oldest first, kept until its
    /// Stop is called.
    /// </summary>
    public static List<AudioClip> Sounds { get { return Singleton<SFXManager>.self.ass.playing; } }

    /// <summary>
    /// Null when nothing has played since the last Stop.
    /// </summary>
    public static string LastSound { get { return Sounds.Count == 0 ? null : Sounds[Sounds.Count - 1].name; } }

    public static bool Shown(GridGame grid, int cell)
    {
        return grid.letter_container.GetChild(cell).gameObject.activeSelf;
    }

    public static string Row(GridGame grid, int row)
    {
        return grid.answerGroup.answer_rows[row].text.text;
    }

    /// <summary>What the engine logged while the action ran.</summary>
    public static string Logs(Action action)
    {
        // Debug writes to standard error, so swapping Console.Error captures its output. The
        // finally block restores the old writer even if the action throws.
        var old = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(old);
        }
        return log.ToString();
    }
}
