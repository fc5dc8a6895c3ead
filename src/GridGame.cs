/*
 * Runs one daily word-grid level: PrepareForDailyLevel removes duplicate answers and builds the
 * letter grid and answer rows, and pointer events then let the player trace a path through
 * adjacent letters. OnPointerDown and OnDrag grow drag_session_inds, the ordered indices of the
 * traced letters, which DrawLine and getCurrentString read; OnPointerUp passes the trace to
 * CheckCorrect and then clears it. A newly found word hides its letters, marks its answer row and
 * raises corrected_count for CheckLevelComplete, which rewards the player once and opens the
 * completion popup. Hint spends coins to reveal part of the least-hinted open answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Text;
using System;
using UnityEngine.UI;
using Data;

public class GridGame : PanelBase, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	/// <summary>
	/// Duration in seconds of the grow and shrink tweens on traced letters.
	/// </summary>
	public const float LETTER_SCALE_TM = 0.1f;
	/// <summary>
	/// Touch radius around a letter's center, multiplied by letterScale before the hit test.
	/// </summary>
	public const float LETTER_TOUCH_DIS = 40;
	public TempLetters tempLetters;
	public Text txt_level;

	public LineDrawer lineDrawer;
	public Text txt_hint;

	SD_DailyLevel sd_dailylevel;
	int indayInd;
	/// <summary>
	/// Maps each answer word to its index, which is also its index into ans_correctness and
	/// answer_rows.
	/// </summary>
	Dictionary<string, int> dic_ans_ind;

	int letter_count;
	int answer_count;

	public AnswerGroup answerGroup;
	List<AnswerRow> answer_rows;

	public Letter tp_letter;
	List<Letter> letters;
	List<MulSp> letter_msps;
	public RectTransform letter_container;

	private float letterScale;
	private float cell;

	/// <summary>
	/// Cleared when the level completes, after which all pointer input is ignored until
	/// PrepareForDailyLevel sets it again.
	/// </summary>
	private bool user_control;
	bool level_completed;

	bool shuffling;
	bool swiping;

	/// <summary>
	/// One flag per answer, set once that answer has been found.
	/// </summary>
	List<bool> ans_correctness;
	int corrected_count;

	bool isLatestLevel;

	/// <summary>
	/// Must run before PrepareForDailyLevel, because that method clears and fills these
	/// collections; the panel starts hidden.
	/// </summary>
	public void Init()
	{
		dic_ans_ind = new Dictionary<string, int>();

		letters = new List<Letter>();
		letter_msps = new List<MulSp>();
		answer_rows = new List<AnswerRow>();

		drag_session_inds = new List<int>();
		ans_correctness = new List<bool>();
		gameObject.SetActive(false);

		availableLength = new List<int>();
	}

	public void PrepareForDailyLevel(SD_DailyLevel dc_level, int indayInd_)
    {
		var td = OverallScript.self.today;
		// The label shows the month abbreviation, the day number and the 1-based slot within the
		// day, so indayInd_ 1 shows as 2.
		txt_level.text =  td.ToString("MMM") + " " + td.Day + " - " + (indayInd_+1);
		AnalyticManager.self.SetDailyLevelStart(dc_level.Index.ToString());

		sd_dailylevel = dc_level;
		indayInd = indayInd_;
		letter_count = sd_dailylevel.letters.Length;

		txt_hint.text = dc_level.hint;
		hint_cost.text = DataTable.Inst.HintCost.ToString();
		gameObject.SetActive(true);

		shuffling = false;
		swiping = false;

		dic_ans_ind.Clear();
		ans_correctness.Clear();
		availableLength.Clear();
		// Duplicates are removed from the level data itself, and i-- re-examines the entry that
		// shifts into slot i, so the indices stored in dic_ans_ind match the pruned list. For
		// answers CAT, DOG, CAT the second CAT is removed and the list ends with indices 0 and 1.
		for (int i = 0; i < sd_dailylevel.answers.Count; i++)
        {
			if (dic_ans_ind.ContainsKey(sd_dailylevel.answers[i]) )
            {
				print("WARNING: Removed dulplcated answer: " + sd_dailylevel.answers[i]);
				sd_dailylevel.answers.RemoveAt(i);
				i--;
				continue;
			}

			var len = sd_dailylevel.answers[i].Length;
			if (!availableLength.Contains(len))
            {
				availableLength.Add(len);
			}
			dic_ans_ind.Add(sd_dailylevel.answers[i], i);
			ans_correctness.Add(false);
		}

		// answer_rows comes from answerGroup after GenerateAnswers, and CheckCorrect indexes it
		// with dic_ans_ind values, so both must be built from the same pruned answer list.
		answer_count = sd_dailylevel.answers.Count;
		GenerateLetters();
		answerGroup.GenerateAnswers(sd_dailylevel);
		answer_rows = answerGroup.answer_rows;

		level_completed = false;
		user_control = true;

		
		drag_session_inds.Clear();

		corrected_count = 0;

	}

	public void Update()
    {
        // Holding Left Shift and pressing Space pushes corrected_count past any answer count, so
        // CheckLevelComplete finishes the level at once.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Space ))
        {
			corrected_count = 1000;
			CheckLevelComplete();

        }
    }

	void GenerateLetters()
    {
		// dim is the side length of the grid; letters are laid out row by row, dim cells per row.
		int dim = sd_dailylevel.matrix;

		// Letter objects left from a previous level are destroyed before the grid is rebuilt.
		foreach(Letter l in letters) { 
			Destroy(l.gameObject);
        }

		letters.Clear();
		letter_msps.Clear();

		// for dim = 5
		letterScale = 1.1f;
		// These defaults also cover any dim other than 2, 3 or 4; smaller grids get larger letters
		// and wider cells.
		cell = 130;
		if (dim == 4)
        {
			letterScale = 1.2f;
			cell = 150;
		} else if (dim == 3)
        {
			letterScale = 1.5f;
			cell = 190;
		} else if (dim == 2)
        {
			letterScale = 1.8f;
			cell = 260;
		}

		for (int i = 0; i < letter_count; i++)
        {
			var obj = Instantiate(tp_letter.gameObject, letter_container, false);
			obj.SetActive(true);
			var lt = obj.GetComponent<Letter>();
			lt.letter = sd_dailylevel.letters[i];
			letters.Add(lt);

			lt.text.text = sd_dailylevel.letters[i].ToString();

			// A '0' marks a blank cell. Its object is still created so that list indices match
			// grid positions, but it is hidden, so hit tests and Reset skip it.
			if (sd_dailylevel.letters[i] == '0')
            {
				obj.SetActive(false);
            }

			// set pos
			int index_x = i % dim;
			// Positions are centered on the container: with dim 3 and cell 190, fdim is 1, so i 0
			// lands at (-190, -190) and i 4 at the origin.
			int index_y = i / dim;
			var fdim = (dim - 1) * 0.5f;
			var localpos = new Vector2(index_x - fdim, index_y - fdim);
			obj.transform.localPosition = localpos * cell;


			var fscale = new Vector3(letterScale, letterScale, letterScale);
			// Scale starts at zero and the blendable tween adds fscale to it, so each letter pops
			// up to letterScale over 2 seconds after a 0.5 second delay.
			obj.transform.localScale = Vector3.zero;
			obj.transform.DOBlendableScaleBy(fscale, 2).SetEase(Ease.OutElastic).SetDelay(0.5f);


		}
	}



	/// <summary>
	/// Starts a trace with at most one visible letter under the pointer; the line and the preview
	/// are updated even when no letter was hit.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
    {
		if (!user_control)
        {
			return;
		}

		if (shuffling)
        {
			return;
        }

		// Squared distances are compared to avoid a square root: at letterScale 1.5 the radius is
		// 60, so dissq is 3600.
		float dissq = letterScale * letterScale * LETTER_TOUCH_DIS * LETTER_TOUCH_DIS;
		for (int i = 0; i < letters.Count; i++)
		{
			if (!letters[i].gameObject.activeSelf ) { continue; }

			Vector2 localpos = Vector2.zero;
			// Converts the pointer position into each letter's local space, so the distance is
			// measured from that letter's pivot.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(
				letters[i].GetComponent<RectTransform>(), eventData.position, Camera.main, out localpos);

			if (localpos.sqrMagnitude < dissq)
			{
				drag_session_inds.Add(i);
				letters[i].transform.DOScale(letterScale * 1.2f, LETTER_SCALE_TM);
				letters[i].mulsp.setSprite(1);
				Singleton<SFXManager>.self.PlaySFX(SFXManager.SID4_click_word);
				break;
			}
		}

		DrawLine(Camera.main.ScreenToWorldPoint(eventData.position));
		tempLetters.UpdateLetters(getCurrentString());
		swiping = true;
	}

	bool in_drag_session;
	List<int> drag_session_inds;
	/// <summary>
	/// Extends or shortens the trace as the pointer moves; each event considers only the first
	/// visible letter within range.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		if (!user_control)
		{
			return;
		}

		if (shuffling)
		{
			return;
		}

		float dissq = letterScale * letterScale * LETTER_TOUCH_DIS * LETTER_TOUCH_DIS;
		int lastInd = -1;
		if (drag_session_inds.Count > 0)
			lastInd = drag_session_inds[drag_session_inds.Count - 1];


		for (int i = 0; i < letters.Count; i++)
		{
			if (!letters[i].gameObject.activeSelf) { continue; }

			Vector2 localpos = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(
				letters[i].GetComponent<RectTransform>(), eventData.position, Camera.main, out localpos);

			if (localpos.sqrMagnitude < dissq)
			{
				// is last, backword
				if (drag_session_inds.Contains(i))
				{
					// Re-entering the second-to-last letter undoes the last step, so the last
					// letter is shrunk, unhighlighted and popped. Entering any other letter
					// already in the trace does nothing.
					if (drag_session_inds.Count > 1 && i == drag_session_inds[drag_session_inds.Count - 2])
                    {
						// back ward
						var backInd = drag_session_inds[drag_session_inds.Count - 1];
						letters[backInd].transform.DOScale(letterScale, LETTER_SCALE_TM);
						letters[backInd].mulsp.setSprite(0);
						drag_session_inds.RemoveAt(drag_session_inds.Count - 1);

						tempLetters.UpdateLetters(getCurrentString());
						break;
                    }
				}
				else
				{
					// filter
					int dim = sd_dailylevel.matrix;
					// Row and column of this letter and of the last one. A step is allowed when
					// both differ by at most 1, which includes diagonals: with dim 4 and last
					// index 5, index 10 is accepted and index 7 is rejected.
					int x_now = i / dim;
					int y_now = i % dim;
					int x_last = lastInd / dim;
					int y_last = lastInd % dim;

					bool okx = Mathf.Abs(x_last - x_now) <= 1;
					bool oky = Mathf.Abs(y_last - y_now) <= 1;

					// A negative lastInd means the trace is empty, so any visible letter may start
					// it.
					if (lastInd < 0 || okx && oky)
                    {
						XLogger.Log(" Drag i : " + i + " , lastInd " + lastInd);

						drag_session_inds.Add(i);
						letters[i].transform.DOScale(letterScale * 1.2f, LETTER_SCALE_TM);
						letters[i].mulsp.setSprite(1);

						tempLetters.UpdateLetters(getCurrentString());
						Singleton<SFXManager>.self.PlaySFX(SFXManager.SID4_click_word);

					}
					break;
				}
			}
		}

		DrawLine(Camera.main.ScreenToWorldPoint(eventData.position));
	}

	public void OnPointerUp(PointerEventData eventData)
    {
		if (!user_control)
		{
			return;
		}

		if (shuffling)
		{
			return;
		}

		// The trace is evaluated only if it holds a letter, and it is cleared afterward so that
		// CheckCorrect and the AfterLineUP methods still see the traced letters.
		if (drag_session_inds.Count > 0)
        {
			CheckCorrect();
			drag_session_inds.Clear();
		}

		swiping = false;
	}


	/// <summary>
	/// Passes the world positions of the traced letters in order, plus the pointer, so the line
	/// ends at the finger.
	/// </summary>
	void DrawLine(Vector3 PointerPosition)
    {
		Vector3[] points = new Vector3[drag_session_inds.Count];
		for (int i = 0; i < drag_session_inds.Count; i++)
        {
			points[i] = letters[drag_session_inds[i]].transform.position;
        }

		lineDrawer.DrawLine(ref points, PointerPosition);
	}

	/// <summary>
	/// Plays two pulses on each traced letter by chaining scale tweens with staggered delays,
	/// ending at letterScale after about 1.3 seconds.
	/// </summary>
	public void AfterLineUP_Correct()
	{
		for (int i = 0; i < drag_session_inds.Count; i++)
		{
			letters[drag_session_inds[i]].transform.DOScale(letterScale, 0.2f);
			letters[drag_session_inds[i]].transform.DOScale(letterScale * 1.2f, LETTER_SCALE_TM).SetDelay(0.2f);
			letters[drag_session_inds[i]].transform.DOScale(letterScale, 0.2f).SetDelay(0.3f);
			letters[drag_session_inds[i]].transform.DOScale(letterScale * 1.2f, LETTER_SCALE_TM).SetDelay(0.5f);
			letters[drag_session_inds[i]].transform.DOScale(letterScale, 0.4f).SetDelay(0.9f);
			letters[drag_session_inds[i]].mulsp.setSprite(0);
		}
	}

	public void AfterLineUP_Same( )
    {
		for (int i = 0; i < drag_session_inds.Count; i++)
		{
			letters[drag_session_inds[i]].transform.DOScale(letterScale , LETTER_SCALE_TM );
			letters[drag_session_inds[i]].mulsp.setSprite(0);
		}
	}

	/// <summary>
	/// Four horizontal moves of 35 units, each lasting 0.07 seconds and started one after another,
	/// shake each letter and leave it where it began.
	/// </summary>
	public void AfterLineUP_Wrong( )
    {
		for (int i = 0; i < drag_session_inds.Count; i++)
		{

			// first same
			letters[drag_session_inds[i]].transform.DOScale(letterScale, LETTER_SCALE_TM);

			float dur = 0.07f;
			letters[drag_session_inds[i]].transform.DOBlendableLocalMoveBy(new Vector2(-35, 0), dur)   ;
			letters[drag_session_inds[i]].transform.DOBlendableLocalMoveBy(new Vector2(35, 0), dur, false).SetDelay(dur);   
			letters[drag_session_inds[i]].transform.DOBlendableLocalMoveBy(new Vector2(-35, 0), dur, false).SetDelay(2*dur);   
			letters[drag_session_inds[i]].transform.DOBlendableLocalMoveBy(new Vector2(35, 0), dur, false).SetDelay(3*dur);   
			letters[drag_session_inds[i]].mulsp.setSprite(0);


		}
	}

	/// <summary>
	/// Decides the outcome of a finished trace and sets the letters, line color, preview and sound
	/// to match.
	/// </summary>
	public void CheckCorrect()
	{
		var str = getCurrentString();

		// Traces of zero or one letter count as neither right nor wrong and simply fade.
		if (str.Length <= 1)
		{
			tempLetters.DoJustFade();
			lineDrawer.FadeLine(Color.white);
			AfterLineUP_Same();
			return;
		}

		if (dic_ans_ind.ContainsKey(str))
        {
			var ind = dic_ans_ind[str];

			if (ans_correctness.Count <= ind)
				return;

			// An answer found again shakes its row and fades the line yellow without changing the
			// count.
			if (ans_correctness[ind])
            {
				answer_rows[ind].ShakeAsAlreadyComplete();
				tempLetters.DoCorrectSame();
				lineDrawer.FadeLine(Color.yellow);
				AfterLineUP_Same();
				Singleton<SFXManager>.self.PlaySFX(SFXManager.SID7_repeated_word);

			} else
            {
				// Check Correct
				answer_rows[ind].SetComplete(true);
				ans_correctness[ind] = true;
				corrected_count++;

				// check level complete
				CheckLevelComplete();

				// Letters of a newly found word are hidden, so they cannot be traced again until
				// Reset.
				foreach (int i in drag_session_inds)
                {
					letters[i].gameObject.SetActive(false);
				}
				tempLetters.DoCorrectNew();

				lineDrawer.FadeLine(Color.green);
				AfterLineUP_Correct();

				// The sound depends on word length: 6 or more letters, 4 or 5 letters, or fewer
				// than 4.
				if (str.Length >= 6)
                {
					Singleton<SFXManager>.self.PlaySFX(SFXManager.SID5_right_word_c);

				} else if (str.Length >= 4)
                {
					Singleton<SFXManager>.self.PlaySFX(SFXManager.SID5_right_word_b);

				} else {
					Singleton<SFXManager>.self.PlaySFX(SFXManager.SID5_right_word_a);
				}
			}


		} else
        {
			// Wrong
			tempLetters.DoWrong();
			lineDrawer.FadeLine(OverallScript.self.line_colors[2]);
			AfterLineUP_Wrong();
			Singleton<SFXManager>.self.PlaySFX(SFXManager.SID6_wrong_word);
		}
	}

	/// <summary>
	/// Returns true only on the call that first reaches the answer count; later calls return false
	/// because level_completed is set.
	/// </summary>
	public bool CheckLevelComplete()
    {
		if (level_completed)
			return false;
		if (corrected_count >= ans_correctness.Count)
        {
			level_completed = true;
			user_control = false;

			// proc normalLevelComplete
			OverallScript.self.profile.inday_progess++;
			// Today is added to dc_days once inday_progess reaches 3.
			if (OverallScript.self.profile.inday_progess >= 3)
            {
				OverallScript.self.profile.dc_days.Add(OverallScript.self.today);
			}
			OverallScript.self.AddCoin( ConstData.DC_LEVEL_COINS, false);
			OverallScript.self.profile.SaveGame();

			// Progress, coins and the save happen at once; only the sound and the popup are
			// delayed by the coroutine.
			StartCoroutine(Proc_LevelComplete());
			return true;
		}
		return false;
    }

	IEnumerator Proc_LevelComplete()
    {
		yield return new WaitForSeconds(0.6f);
		Singleton<SFXManager>.self.PlaySFX(SFXManager.SID11_levelWin);
		yield return new WaitForSeconds(1.2f);

		OverallScript.self.uis.ShowPopup(UIPopup.LEVEL_COMPLETE);
		// Takes popups[0] as the level-complete popup right after ShowPopup.
		var pop = OverallScript.self.uis.popups[0] as PopupLevelComplete;
		pop.LoadForDaily( indayInd );
		AnalyticManager.self.SetDailyLevelComplete();
	}

	/// <summary>
	/// Reactivates every non-blank letter and clears the found answers; each row is reset and then
	/// given back its hint_num.
	/// </summary>
	public void Reset()
    {
		for (int i = 0; i < letter_count; i++)
        {
			if (sd_dailylevel.letters[i] == '0')
            {
				continue;
            }
			letters[i].gameObject.SetActive(true);
		}

		foreach (AnswerRow row in answer_rows)
        {
			row.Reset();
			row.SetHint(row.hint_num );
		}

		for (int i = 0; i < ans_correctness.Count; i++)
			ans_correctness[i] = false;
		corrected_count = 0;
    }

    List<int> availableLength;
    /// <summary>
    /// Fisher–Yates shuffle in place: Random.Range with int arguments excludes the upper bound, so
    /// swapwith falls between i and count - 1.
    /// </summary>
    public void ShuffleList(ref List<char> list)
	{
		var count = list.Count;

		for (int i = 0; i < count; ++i)
		{
			int swapwith = UnityEngine.Random.Range(i, count);
			var tmp = list[i];
			list[i] = list[swapwith];
			list[swapwith] = tmp;
		}

	}

	

    public GameObject freeHintBtn;
    public Text hint_cost;
    /// <summary>
    /// Without enough coins, none are spent and the starter kit popup or the shop opens instead.
    /// </summary>
    public void Hint()
    {
		if (OverallScript.self.profile.coins < DataTable.Inst.HintCost)
        {


			bool starterKitActivate = ShopItemStarterKit.TryToTriggerStarterKit();
			if (starterKitActivate)
				OverallScript.self.uis.ShowPopup(UIPopup.STARTER_KIT);
			else
				OverallScript.self.uis.ShowPopup(UIPopup.SHOP);

			return;
        }

		OverallScript.self.CostCoin(DataTable.Inst.HintCost);
		DoHint();
	}


	public void DoHint()
    {
		OverallScript.self.profile.HintUsed++;
		OverallScript.self.profile.SaveGame();
		NormalHint();

		AnalyticManager.self.level_hint_count++;
	}


	/// <summary>
	/// Picks the open, not fully hinted row with the fewest hints, keeping the first such row on
	/// ties and stopping early at a row with none; if no row qualifies, nothing is revealed.
	/// </summary>
	public void NormalHint()
    {

		AnswerRow row = null;
		int minHintNum = 1000;
		for (int i = 0; i < answer_rows.Count; i++)
		{
			AnswerRow tmprow = answer_rows[i];

			// skip complete
			if (tmprow.completed) { continue; }

			// skip full hinted
			if (tmprow.isAllHinted()) { continue; }

			if (tmprow.hint_num < minHintNum)
			{
				row = tmprow;
				minHintNum = tmprow.hint_num;
				if (minHintNum == 0) { break; }
			}
		}

		if (row != null)
		{
			row.DoHint();
			Singleton<SFXManager>.self.PlaySFX(SFXManager.SID9_hint);
		}


	}

	/// <summary>
	/// Builds the traced word from the letters in drag order.
	/// </summary>
	string getCurrentString()
	{
		StringBuilder sb = new StringBuilder(drag_session_inds.Count);
		for (int i = 0; i < drag_session_inds.Count; i++)
		{
			sb.Append(letters[drag_session_inds[i]].letter);
		}
		return sb.ToString();
	}

}
