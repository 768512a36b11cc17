/*
 * Persists skins to PlayerPrefs as JSON in two sets: a default set written once from the scene's
 * skins, and a custom set saved on request. Awake copies the scene skins and writes the default
 * set if none is stored. It then loads the default set and, if present, the custom set over it
 * into SkinsManager's list. Each set has a count key and one key per index, and a stored count of
 * 0 means the set is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinsSerializeManager : Singleton<SkinsSerializeManager>
{
    #region CONSTS
    const string SKINS_PREFIX_KEY = "Skin";
    const string SKINS_COUNT_KEY = "SkinCount";
    const string DEFAULT_KEY = "Default";
    #endregion

    private List<Skin> sceneSkins;

    private void Awake()
    {
        // A separate list, so the Clear calls on the manager's list during loading leave these
        // scene skins intact.
        sceneSkins = new List<Skin>(Singleton<SkinsManager>.Instance.Skins);

        TryToSerializeDefaultSkins();
        // Loading fills SkinsManager's list through Clear and Add, bypassing the Skins setter, so
        // no skin change is triggered here.
        TryToLoadDefaultSkins();

        TryToLoadCustomSkins();
    }

    #region Loading
    private void TryToLoadDefaultSkins()
    {
        TryToLoadSkins(true);
    }

    private void TryToLoadCustomSkins()
    {
        TryToLoadSkins(false);
    }

    private void TryToLoadSkins(bool isDefault)
    {
        if (AreSkinsSet(isDefault))
            LoadSkins(isDefault);
    }

    public void SaveCurrentSkins()
    {
        SerializeSkins(false);
    }

    public void ResetSkin(int index)
    {
        // The index must already exist in the list. The skin is replaced directly and no
        // skin-change event is raised; the skins are then saved.
        Singleton<SkinsManager>.Instance.Skins[index] = LoadSkin(index, true);
        SaveCurrentSkins();
    }

    public void ResetSkins()
    {
        LoadSkins(true);
        // Zeroing the custom count marks that set absent; its old entries stay stored but are no
        // longer read.
        SetSerializedSkinsCount(0, false);
    }
    #endregion

    #region Serializing
    private void TryToSerializeDefaultSkins()
    {
        if (!AreSkinsSet(true))
        {
            SerializeSkins(true);
        }
    }

    /// <summary>
    /// Writes every skin, then the count, then flushes everything with PlayerPrefs.Save.
    /// </summary>
    private void SerializeSkins(bool isDefault)
    {
        for (int i = 0; i < Singleton<SkinsManager>.Instance.Skins.Count; i++)
        {
            Skin skin = Singleton<SkinsManager>.Instance.Skins[i];

            SaveSkin(i, skin, isDefault);
        }

        SetSerializedSkinsCount(Singleton<SkinsManager>.Instance.Skins.Count, isDefault);

        PlayerPrefs.Save();
    }

    private void SaveSkin(int index, Skin skin, bool isDefault)
    {
        string skinJson = JsonUtility.ToJson(skin);

        PlayerPrefs.SetString(GetSkinKey(index, isDefault), skinJson);
    }

    private string GetSkinKey(int index, bool isDefault)
    {
        // Keys look like "DefaultSkin 0" for defaults and "Skin 0" for custom skins.
        return (isDefault ? DEFAULT_KEY : "") + SKINS_PREFIX_KEY + " " + index;
    }

    private Skin LoadSkin(int index, bool isDefault)
    {
        string skinSerialized = PlayerPrefs.GetString(GetSkinKey(index, isDefault));

        Skin skin = new Skin();

        skin.name = "Skin " + index;

        // Fields present in the JSON overwrite the new skin's empty lists.
        JsonUtility.FromJsonOverwrite(skinSerialized, skin);

        // Sprites are saved as ids that hold only for one run, so they come from the scene's skin.
        skin.Sprites = index < sceneSkins.Count ? sceneSkins[index].Sprites : new List<SkinSprite>();

        return skin;
    }

    private void LoadSkins(bool isDefault)
    {
        int skinsCount = GetSerializedSkinsCount(isDefault);

        Singleton<SkinsManager>.Instance.Skins.Clear();

        Debug.Log("Trying to load " + skinsCount + " skins");

        // Indices run from 0 to count-1, matching how SerializeSkins wrote them.
        for (int i = 0; i < skinsCount; i++)
        {
            Skin skin = LoadSkin(i, isDefault);

            Singleton<SkinsManager>.Instance.Skins.Add(skin);
        }
    }

    private void SetSerializedSkinsCount(int count, bool isDefault)
    {
        PlayerPrefs.SetInt(GetSerializedSkinsCountKey(isDefault), count);
    }

    private string GetSerializedSkinsCountKey(bool isDefault)
    {
        return (isDefault ? DEFAULT_KEY : "") + SKINS_COUNT_KEY;
    }

    private int GetSerializedSkinsCount(bool isDefault)
    {
        return PlayerPrefs.GetInt(GetSerializedSkinsCountKey(isDefault), 0);
    }

    private bool AreSkinsSet(bool isDefault)
    {
        return GetSerializedSkinsCount(isDefault) != 0;
    }

    #endregion
}
