using UnityEngine;
using Belnolio.Panels;

public class StartPanel : WooPanel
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
