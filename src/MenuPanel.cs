/*
 * Ends the current game when the menu opens; the start button opens GamePanel, then starts a game.
 */
using UnityEngine;
using Belnolio.Panels;

public class MenuPanel : WooPanel
{
	private GameManager gameManager => Singleton<GameManager>.Instance;

	private void OnOpen()
	{
		gameManager.EndGame();
	}

	public void OnStartGameClick()
	{
		PanelManager.Open<GamePanel>();
		gameManager.StartGame();
	}
}
