using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the letters of the word being swiped; each Do* ends that display as the swipe ends.
/// </summary>
public class TempLetters : MonoBehaviour
{
	public Text text;

	public void UpdateLetters(string letters)
	{
		text.text = letters;
	}

	public void DoJustFade()
	{
		text.text = string.Empty;
	}

	public void DoCorrectSame()
	{
		DoJustFade();
	}

	public void DoCorrectNew()
	{
		DoJustFade();
	}

	public void DoWrong()
	{
		DoJustFade();
	}
}
