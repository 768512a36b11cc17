/*
 * Panel subclass whose private lifecycle-named methods are all empty, so it adds nothing.
 */
using UnityEngine;
using Belnolio.Panels;

public class LevelCompletePanel : WooPanel
{
	private void OnInit()
	{
		
	}

	private void OnOpen()
	{
	}

	private void OnOpenEnd()
	{
	}

	private void OnClose()
	{
	}

	private void OnCloseEnd()
	{
	}

	private void PanelUpdate()
	{
	}
}
