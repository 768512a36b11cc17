using UnityEngine;
using Belnolio.Panels;

public class SettingsPanel : WooPanel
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
