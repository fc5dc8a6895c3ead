/*
 * Builds the game's object tree by hand before the first frame. Add makes each named GameObject
 * under its parent, and the component it returns is wired to the others right after. Templates and
 * popups are left inactive, so they stay hidden until code clones or shows them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// The game's scene. Unity scenes are not written here, so this builds the objects that the scene
/// holds and wires their references, as the editor does. Load drops the scene loaded before; the
/// next frame starts OverallScript.
/// </summary>
public static class MainScene
{
	public static OverallScript Load()
	{
		Engine.Clear();
		var overall = Add<OverallScript>(null, "Canvas");
		Transform root = overall.transform;
		// OverallScript reads index 2 as the wrong-word colour, so this array needs at least three
		// entries.
		overall.line_colors = new Color[] { Color.white, Color.green, Color.red };

		var sfx = Add<SFXManager>(root, "SFXManager");
		sfx.ass = sfx.gameObject.AddComponent<AudioSource>();
		// One blank clip a SID, in the order of their values.
		sfx.acs = typeof(SFXManager).GetFields(BindingFlags.Public | BindingFlags.Static)
			.OrderBy(f => (int)f.GetValue(null))
			.Select(f => new AudioClip { name = f.Name }).ToList();

		overall.txt_coins = Add<Text>(root, "Coins");

		var grid = Add<GridGame>(root, "GridGame");
		overall.gridGame = grid;
		grid.txt_level = Add<Text>(grid.transform, "Level");
		grid.txt_hint = Add<Text>(grid.transform, "Hint");
		grid.hint_cost = Add<Text>(grid.transform, "HintCost");
		// Its children become the grid's cells, and the example prints them as a square of
		// letters.
		grid.letter_container = (RectTransform)new GameObject("Letters").transform;
		grid.letter_container.SetParent(grid.transform);

		var letter = Add<Letter>(grid.transform, "LetterTemplate");
		letter.text = letter.gameObject.AddComponent<Text>();
		letter.mulsp = letter.gameObject.AddComponent<MulSp>();
		letter.mulsp.image = letter.gameObject.AddComponent<Image>();
		letter.mulsp.sprites = new Sprite[] { new Sprite { name = "letter_normal" }, new Sprite { name = "letter_selected" } };
		// The template sits under the grid rather than in the letter container, so it is never
		// taken for a cell, and being inactive it stays hidden.
		letter.gameObject.SetActive(false);
		grid.tp_letter = letter;

		grid.tempLetters = Add<TempLetters>(grid.transform, "Swipe");
		grid.tempLetters.text = grid.tempLetters.gameObject.AddComponent<Text>();
		grid.lineDrawer = Add<LineDrawer>(grid.transform, "Line");

		grid.answerGroup = Add<AnswerGroup>(grid.transform, "Answers");
		var row = Add<AnswerRow>(grid.answerGroup.transform, "Answer");
		row.text = row.gameObject.AddComponent<Text>();
		// AnswerGroup clones this row and activates each clone, so the template itself stays
		// hidden.
		row.gameObject.SetActive(false);
		grid.answerGroup.tp_row = row;

		var uis = Add<UIManager>(root, "Popups");
		overall.uis = uis;
		var complete = Add<PopupLevelComplete>(uis.transform, "LevelComplete");
		complete.txt_title = Add<Text>(complete.transform, "Title");
		complete.txt_coins = Add<Text>(complete.transform, "Reward");
		var shop = Add<PopupShop>(uis.transform, "Shop");
		shop.txt_items = Add<Text>(shop.transform, "Items");
		var kit = Add<ShopItemStarterKit>(uis.transform, "StarterKit");
		kit.txt_offer = Add<Text>(kit.transform, "Offer");
		// The order must match UIPopup (LEVEL_COMPLETE 0, SHOP 1, STARTER_KIT 2), since ShowPopup
		// compares each list index with the enum's value.
		uis.popups = new List<PanelBase> { complete, shop, kit };
		foreach (PanelBase popup in uis.popups)
		{
			popup.gameObject.SetActive(false);
		}
		uis.txt_info = Add<Text>(uis.transform, "Info");
		return overall;
	}

	static T Add<T>(Transform parent, string name) where T : Component, new()
	{
		var obj = new GameObject(name);
		// A null parent leaves the object at the top of the tree, as for the root canvas.
		obj.transform.SetParent(parent);
		return obj.AddComponent<T>();
	}
}
