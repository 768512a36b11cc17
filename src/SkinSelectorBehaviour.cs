/*
 * Mirrors the SkinsManager's skins in a dropdown and forwards the dropdown, next, previous and
 * reset actions to it. The options are rebuilt on Start and on each OnSkinChange event, which is
 * listened to only while the component is enabled. The selection is then set to the active skin by
 * name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SkinSelectorBehaviour : MonoBehaviour
{
    public TMP_Dropdown SkinsDropdown;
    
    private void Start()
    {
        UpdateLayout();
    }

    /// <summary>
    /// The listener is added on every enable and removed on disable.
    /// </summary>
    private void OnEnable()
    {
        Singleton<SkinsManager>.Instance.OnSkinChange.AddListener(OnSkinChange);
    }

    private void OnDisable()
    {
        if (Singleton<SkinsManager>.Instance != null)
            Singleton<SkinsManager>.Instance.OnSkinChange.RemoveListener(OnSkinChange);
    }

    private void OnSkinChange(Skin skin)
    {
        UpdateLayout();
    }


    private void UpdateLayout()
    {
        List<TMP_Dropdown.OptionData> skinNames = SkinsDropdown.options;
        skinNames.Clear();

        var skins = Singleton<SkinsManager>.Instance.Skins;

        for (int i = 0; i < skins.Count; i++)
        {
            skinNames.Add(new TMP_Dropdown.OptionData(skins[i].name));
        }

        SkinsDropdown.options = skinNames;

        // FindIndex returns the first option with a matching name, so when two skins share a name,
        // the first one is selected.
        SkinsDropdown.value = skinNames.FindIndex(el => el.text == Singleton<SkinsManager>.Instance.ActiveSkin.name);
    }

    public void OnDropdownValueChange(int valueIndex)
    {
        // The dropdown position matches the Skins list index because the options are added in list
        // order.
        Singleton<SkinsManager>.Instance.ChangeSkin(valueIndex);

    }

    public void OnNextSkinClick()
    {
        Singleton<SkinsManager>.Instance.ChangeSkin(SkinsManager.SkinChangeProcessType.Incremental);
    }

    public void OnPreviousSkinClick()
    {
        Singleton<SkinsManager>.Instance.ChangeSkin(SkinsManager.SkinChangeProcessType.Decremental);
    }

    public void OnResetAllSkinsClick()
    {
        // The index is taken before ResetSkins by reference match, so the same slot can be
        // selected again after the reset.
        var index = Singleton<SkinsManager>.Instance.Skins.FindIndex(el=> el == Singleton<SkinsManager>.Instance.ActiveSkin);
        Singleton<SkinsSerializeManager>.Instance.ResetSkins();
        Singleton<SkinsManager>.Instance.ChangeSkin(index);
    }

    public void OnResetCurrentSkinClick()
    {
        var index = Singleton<SkinsManager>.Instance.Skins.FindIndex(el => el == Singleton<SkinsManager>.Instance.ActiveSkin);
        Singleton<SkinsSerializeManager>.Instance.ResetSkin(index);
        Singleton<SkinsManager>.Instance.ChangeSkin(index);
    }
}	
