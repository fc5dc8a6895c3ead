using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text;

/// <summary>
/// One answer of the daily level, shown as slots: the first hint_num letters, or all of them once
/// completed.
/// </summary>
public class AnswerRow : MonoBehaviour
{
	public Text text;
	public string answer;
	public int hint_num;
	public bool completed;

	public void SetHint(int n)
	{
		hint_num = n;
		Show(completed ? answer.Length : n);
	}

	public void DoHint()
	{
		SetHint(hint_num + 1);
	}

	public bool isAllHinted()
	{
		return hint_num >= answer.Length;
	}

	public void SetComplete(bool complete)
	{
		completed = complete;
		Show(complete ? answer.Length : hint_num);
	}

	/// <summary>Blank again and not completed; hint_num is kept for the caller to show again.</summary>
	public void Reset()
	{
		completed = false;
		Show(0);
	}

	public void ShakeAsAlreadyComplete()
	{
		transform.DOBlendableLocalMoveBy(new Vector2(-20, 0), 0.07f);
		transform.DOBlendableLocalMoveBy(new Vector2(20, 0), 0.07f).SetDelay(0.07f);
	}

	void Show(int shown)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < answer.Length; i++)
		{
			sb.Append(i < shown ? answer[i] : '_');
			if (i < answer.Length - 1)
				sb.Append(' ');
		}
		text.text = sb.ToString();
	}
}
