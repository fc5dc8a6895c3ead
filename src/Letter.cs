using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the letter grid.
/// </summary>
public class Letter : MonoBehaviour
{
	public char letter;
	public Text text;
	public MulSp mulsp;
}
