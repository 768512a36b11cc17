using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;

public class InputManager : Singleton<InputManager>
{
	/// <summary>
	/// Resolved once, when the singleton instance is constructed.
	/// </summary>
	public InputPanel InputPanel { get; } = PanelManager.GetPanel<InputPanel>();
}
