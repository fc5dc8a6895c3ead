using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The popups (indexed by UIPopup) and the info line, reached through OverallScript.self.uis.
/// </summary>
public class UIManager : MonoBehaviour
{
	public List<PanelBase> popups;
	public Text txt_info;

	/// <summary>Shows one popup and closes the others.</summary>
	public void ShowPopup(UIPopup popup)
	{
		for (int i = 0; i < popups.Count; i++)
		{
			popups[i].gameObject.SetActive(i == (int)popup);
		}
	}

	public void ShowInfo(string info)
	{
		txt_info.text = info;
	}
}
