using UnityEngine;

/// <summary>
/// Base of the game's panels: the daily grid and the popups.
/// </summary>
public class PanelBase : MonoBehaviour
{
}
