using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;


/// <summary>
/// Panel with empty lifecycle hooks, used by the panel system by name.
/// </summary>
public class CreatorPanel : WooPanel
{
    /// <summary>
    /// Triggers when the panel has been initialized
    /// </summary>
    private void OnInit()
    {
    }

    /// <summary>
    /// Triggers when the panel has been opened.
    /// </summary>
    private void OnOpen()
    {
    }

    /// <summary>
    /// Triggers when the opening animation is finished.
    /// </summary>
    private void OnOpenEnd()
    {
    }

    /// <summary>
    /// Triggers when the panel has been closed.
    /// </summary>
    private void OnClose()
    {
    }

    /// <summary>
    /// Triggers when the closing animation is finished.
    /// </summary>
    private void OnCloseEnd()
    {
    }

    /// <summary>
    /// Executes every frame while the panel is alive.
    /// </summary>
    private void PanelUpdate()
    {

    }
}
