using UnityEngine;

/// <summary>
/// The line through the swiped letters to the pointer; FadeLine ends it in a colour that tells
/// how the swipe went.
/// </summary>
public class LineDrawer : MonoBehaviour
{
	public Vector3[] points = new Vector3[0];
	public Color color = Color.white;

	public void DrawLine(ref Vector3[] letterPoints, Vector3 pointer)
	{
		points = new Vector3[letterPoints.Length + 1];
		letterPoints.CopyTo(points, 0);
		points[letterPoints.Length] = pointer;
		color = Color.white;
	}

	public void FadeLine(Color fadeColor)
	{
		color = fadeColor;
		points = new Vector3[0];
	}
}
