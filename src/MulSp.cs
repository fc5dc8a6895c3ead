using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image with several sprites to choose from: for a letter, 0 is normal and 1 selected.
/// </summary>
public class MulSp : MonoBehaviour
{
	public Image image;
	public Sprite[] sprites;

	public void setSprite(int i)
	{
		image.sprite = sprites[i];
	}
}
