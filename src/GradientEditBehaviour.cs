/*
 * Edits the bottom and top colors (keys 0 and 1) of the active skin's gradient for one
 * SkinColorType. Each button opens the color picker panel with a callback that writes the picked
 * color into its key and reapplies the skin. The button images are recolored from the gradient
 * every frame, so they follow picks, cancels and skin changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Belnolio.Panels;

public class GradientEditBehaviour : MonoBehaviour
{
    public SkinColorType ColorType;

    public TextMeshProUGUI GradientNameText;

    public RawImage TopButton;
    public RawImage BotButton;

    private void Awake()
    {
        GradientNameText.text = ColorType.ToString();

    }

    private void Update()
    {
        UpdateGradientButtonColors();
    }

    public void OnTopButtonClick()
    {
       
        var colorPickerPanel = PanelManager.Open<ColorPickerPanel>();
        // ColorType is never assigned on the panel, because its setter would clear this callback.
        // The key time is fixed at 1 for the top key and 0 for the bottom key.
        colorPickerPanel.OnColorChangeAction = (color) => { UpdateGradientColor(ColorType,color, 1, 1f); };
        colorPickerPanel.SetDefaultColor(Singleton<SkinsManager>.Instance.ActiveSkin.GetGradient(ColorType).colorKeys[1].color);
        colorPickerPanel.SetColorTitle(ColorType.ToString() + " Top");
    }

    public void OnBotButtonClick()
    {
        var colorPickerPanel = PanelManager.Open<ColorPickerPanel>();
        colorPickerPanel.OnColorChangeAction = (color) => { UpdateGradientColor(ColorType,color, 0, 0f); };
        colorPickerPanel.SetDefaultColor(Singleton<SkinsManager>.Instance.ActiveSkin.GetGradient(ColorType).colorKeys[0].color);
        colorPickerPanel.SetColorTitle(ColorType.ToString() + " Bot");
    }

    public void UpdateGradientButtonColors()
    {
        // The gradient needs at least two color keys; index 1 is shown as the top color.
        TopButton.color = Singleton<SkinsManager>.Instance.ActiveSkin.GetGradient(ColorType).colorKeys[1].color;
        BotButton.color = Singleton<SkinsManager>.Instance.ActiveSkin.GetGradient(ColorType).colorKeys[0].color;
    }

    private void UpdateGradientColor(SkinColorType colorType, Color color,int index, float time)
    {
        int gradientIndex = Singleton<SkinsManager>.Instance.ActiveSkin.Gradients.FindIndex(el => el.SkinColorType == colorType);
        var skinGradient = Singleton<SkinsManager>.Instance.ActiveSkin.Gradients[gradientIndex];
        
        Gradient gradient = skinGradient.Gradient;
        // Gradient.colorKeys hands back an array that must be assigned back to the gradient for
        // the change to take effect.
        GradientColorKey[] colorKeys = gradient.colorKeys;
        // The replacement key takes the given time, so a top key that was at 0.8 moves to 1.
        colorKeys[index] = new GradientColorKey(color, time);
        gradient.colorKeys = colorKeys;

        skinGradient.Gradient = gradient;
        Singleton<SkinsManager>.Instance.ActiveSkin.Gradients[gradientIndex] = skinGradient;
        Singleton<SkinsManager>.Instance.ChangeSkin(Singleton<SkinsManager>.Instance.ActiveSkin);


    }
}	
