/*
 * Wraps a ColorPicker in a panel that edits one color of the active skin. Assigning ColorType
 * clears any custom callback, titles the panel, and loads that skin color as both the current and
 * the previous color. Each picked color goes through ChangeColor. With a callback set, the
 * callback gets the color. Without one, the matching entry in the active skin is updated and the
 * skin is reapplied. Both routes save all skins. Cancel sends the remembered starting color down
 * the same route, and Done only closes the panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Belnolio.Panels;


public class ColorPickerPanel : WooPanel
{
    public ColorPicker ColorPicker;
    public UnityAction<Color> OnColorChangeAction;
    public TextMeshProUGUI ColorTitle;

    private SkinColorType colorType;
    public SkinColorType ColorType
    {
        get
        {
            return colorType;
        }

        set
        {
            // Clearing the callback makes ChangeColor fall back to editing the skin color, so any
            // custom callback must be assigned after this setter.
            OnColorChangeAction = null;
            
            colorType = value;
            SetColorTitle(colorType.ToString());
            SetDefaultColor(Singleton<SkinsManager>.Instance.ActiveSkin.GetColor(colorType));
            
            previousColor =ColorPicker.CurrentColor;
        }
    }

    private Color previousColor;

    public void SetColorTitle(string title)
    {
        ColorTitle.text = title;
    }

    /// <summary>
    /// Moves each element shifts places toward the front and fills the last shifts slots with
    /// default(T). For example, [a, b, c, d] with a shift of 2 becomes [c, d, default, default],
    /// and a shift of 0 changes nothing.
    /// </summary>
    public void ShiftLeft<T>(List<T> lst, int shifts)
    {
        for (int i = shifts; i < lst.Count; i++)
        {
            lst[i - shifts] = lst[i];
        }
        for (int j = lst.Count - shifts; j < lst.Count; j++)
        {
            lst[j] = default(T);
        }
    }

    public void SetDefaultColor(Color color)
    {
        ColorPicker.CurrentColor = color;
        // This is the color Cancel restores, whichever editor opened the panel.
        previousColor = color;
    }


    private void OnInit()
    {

    }

    public void OnDoneClick()
    {
        Close();
    }

    public void OnCancelClick()
    {
        // Routing the restore through ChangeColor applies and saves it exactly like a pick, using
        // the callback when one is set.
        ColorPicker.CurrentColor = previousColor;
        ChangeColor(ColorType, previousColor);
    }

    private void ChangeColor(SkinColorType colorType, Color color)
    {
        // A callback replaces the skin-color write entirely; only the save still happens.
        if(OnColorChangeAction != null)
        {
            OnColorChangeAction(color);
            Singleton<SkinsSerializeManager>.Instance.SaveCurrentSkins();
            return;
        }

        int index = Singleton<SkinsManager>.Instance.ActiveSkin.Colors.FindIndex(el => el.SkinColorType == colorType);

        // When the active skin has no entry of this type, nothing is changed or saved.
        if (index == -1)
            return;

        // The entry is read, changed and stored back into the list, so the update holds whether
        // the element type is a struct or a class.
        var skinColor = Singleton<SkinsManager>.Instance.ActiveSkin.Colors[index];
        skinColor.Color = color;
        Singleton<SkinsManager>.Instance.ActiveSkin.Colors[index] = skinColor;

        Singleton<SkinsManager>.Instance.ChangeSkin(Singleton<SkinsManager>.Instance.ActiveSkin);
        Singleton<SkinsSerializeManager>.Instance.SaveCurrentSkins();

    }

    public void ChangeColor(Color color)
    {
        ChangeColor(ColorType, color);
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
