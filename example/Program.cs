// The example: loads the game's scene and does the engine's part and no more. It runs frames,
// turns each typed command into the pointer events, key presses or button clicks a player makes,
// and prints the screen. Commands: cell numbers of one swipe (e.g. 0 1 4), hint, reset, next,
// buy N (the shop's item N), buy (the starter kit's button), restore, cheat, quit. The store's
// buttons can be clicked at any time, since a player who has bought nothing is offered the
// starter kit instead of the shop.
// An optional argument names the save file.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

PlayerPrefs.file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "wordgame-save.json");
OverallScript game = MainScene.Load();
Frames(1);
Print(game);

GridGame grid = game.gridGame;
var complete = (PopupLevelComplete)game.uis.popups[0];
var shop = (PopupShop)game.uis.popups[1];
var kit = (ShopItemStarterKit)game.uis.popups[2];
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    int[] cells = words.All(w => w.All(char.IsDigit)) ? words.Select(int.Parse).ToArray() : null;
    if (words[0] == "quit")
        break;
    else if (words[0] == "cheat")
        Input.Press(KeyCode.LeftShift, KeyCode.Space);
    else if (cells != null && Shown(grid) && cells.All(c => c < grid.letter_container.childCount))
        Swipe(cells);
    else if (words[0] == "hint" && Shown(grid))
        grid.Hint();
    else if (words[0] == "reset" && Shown(grid))
        grid.Reset();
    else if (words[0] == "next" && Shown(complete))
        complete.OnClickContinue();
    else if (words[0] == "buy" && words.Length == 1)
        kit.OnClickBuy();
    else if (words[0] == "buy" && words.Length == 2 && int.TryParse(words[1], out int item) && item >= 0 && item < LanguageSetting.Inst.TotalShopItem.Length)
        shop.OnClickItem(item);
    else if (words[0] == "restore")
        shop.OnClickRestore();
    else
    {
        Console.WriteLine("That is not on the screen.");
        continue;
    }
    // Enough frames for the coroutines (the level-complete popup comes after 1.8 s) and the save.
    Frames(60);
    Print(game);
}

static bool Shown(Component c)
{
    return c.gameObject.activeInHierarchy;
}

static void Frames(int count)
{
    for (int i = 0; i < count; i++)
        Engine.Step();
}

void Swipe(int[] cells)
{
    PointerEventData At(int cell) => new PointerEventData { position = grid.letter_container.GetChild(cell).position };
    grid.OnPointerDown(At(cells[0]));
    foreach (int cell in cells.Skip(1))
        grid.OnDrag(At(cell));
    grid.OnPointerUp(At(cells[cells.Length - 1]));
}

static void Print(OverallScript game)
{
    var sb = new StringBuilder();
    PrintTree(game.transform, game.gridGame.letter_container, sb);
    Console.WriteLine(sb.ToString());
}

static void PrintTree(Transform t, Transform letters, StringBuilder sb)
{
    if (!t.gameObject.activeSelf)
        return;
    if (t == letters)
    {
        int dim = (int)Math.Round(Math.Sqrt(t.childCount));
        for (int i = 0; i < t.childCount; i++)
        {
            var cell = t.GetChild(i);
            sb.Append(cell.gameObject.activeSelf ? cell.GetComponent<Letter>().text.text : ".");
            sb.Append(i % dim == dim - 1 ? "\n" : " ");
        }
        return;
    }
    var text = t.GetComponent<Text>();
    if (text != null && text.text != string.Empty)
        sb.Append(t.gameObject.name + ": " + text.text.Replace("\n", "\n    ") + "\n");
    for (int i = 0; i < t.childCount; i++)
        PrintTree(t.GetChild(i), letters, sb);
}
