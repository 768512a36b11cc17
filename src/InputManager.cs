using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;

public class InputManager : Singleton<InputManager>
{
	/// <summary>
	/// Resolved once, when the singleton instance wakes.
	/// </summary>
	public InputPanel InputPanel { get; private set; }

	private void Awake() => InputPanel = PanelManager.GetPanel<InputPanel>();
}
