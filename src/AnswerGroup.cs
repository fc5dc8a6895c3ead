using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The answers of the daily level: one row each, in the answers' order, made from the row template.
/// </summary>
public class AnswerGroup : MonoBehaviour
{
	public AnswerRow tp_row;
	public List<AnswerRow> answer_rows = new List<AnswerRow>();

	public void GenerateAnswers(SD_DailyLevel level)
	{
		foreach (AnswerRow row in answer_rows)
		{
			Destroy(row.gameObject);
		}
		answer_rows.Clear();

		foreach (string answer in level.answers)
		{
			var obj = Instantiate(tp_row.gameObject, transform, false);
			obj.SetActive(true);
			var row = obj.GetComponent<AnswerRow>();
			row.answer = answer;
			row.Reset();
			answer_rows.Add(row);
		}
	}
}
