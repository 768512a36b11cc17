// Stand-in for the colour-picker widget: holds the colour the player has picked.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public Color CurrentColor { get; set; } = Color.white;
}
