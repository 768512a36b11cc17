/*
 * Panel type with no behaviour of its own, opened by type from MenuPanel.
 */
using UnityEngine;
using Belnolio.Panels;

public class GamePanel : WooPanel
{

}
