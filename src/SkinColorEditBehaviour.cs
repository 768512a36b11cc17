/*
 * Labels one skin color type, hands it to its swatch setter, and opens the color picker for that
 * type on click.
 */
using TMPro;
using UnityEngine;
using Belnolio.Panels;

public class SkinColorEditBehaviour : MonoBehaviour
{
    public SkinColorType TypeToEdit;
    public TextMeshProUGUI SkinColorTypeName;
    public SkinColorSetterBehaviour ButtonSkinColorSetter;

    private void Awake()
    {
        ButtonSkinColorSetter.GraphicCT = TypeToEdit;
        SkinColorTypeName.text = TypeToEdit.ToString();
    }

    public void OnColorClick()
    {
        var colorPickerPanel = PanelManager.Open<ColorPickerPanel>();
        // Assigning ColorType loads the current color and clears any gradient callback, so picks
        // edit this skin color.
        colorPickerPanel.ColorType = TypeToEdit;
    }
}	
