/*
 * Singleton that holds the list of skins, tracks the active one and notifies listeners when it
 * changes. Every ChangeSkin overload ends in ChangeSkin(Skin, float). That overload swaps
 * ActiveSkin and raises OnSkinChange at once. When there was a previous skin, it also starts a
 * coroutine that publishes a blended LerpingSkin each frame through OnSkinChangeGlobal. The level
 * manager's level picks the skin at Start and on each level change.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;


//Requires: Singleton

public class SkinEvent : UnityEvent<Skin> { }

public class SkinsManager : Singleton<SkinsManager>
{
    public enum SkinChangeProcessType { Incremental, Random, Decremental }

    #region SkinTagManager
    private SkinsTagManager skinTagManager;
    public SkinsTagManager SkinTagManager
    {
        get
        {
            // Loaded from a Resources asset named "Skins Tag Manager" on first access;
            // Resources.Load returns null if no such asset exists.
            if (skinTagManager == null)
                skinTagManager = Resources.Load<SkinsTagManager>("Skins Tag Manager");

            return skinTagManager;
        }
    }
    #endregion

    public Skin ActiveSkin { get; private set; }
    private int selectedSkinIndex;

    [SerializeField] List<Skin> skins;
    public List<Skin> Skins
    {
        get => skins;
        set
        {
            skins = value;

            // Assigning a new list switches straight to its first skin.
            ChangeSkin(0);
        }
    }

    public SkinEvent OnSkinChange = new SkinEvent();
    public UnityEvent OnSkinChangeGlobal = new UnityEvent();

    #region Lerping

    [Header("Lerping")]
    [Min(0f)]
    [SerializeField] float _lerpTime = 15f;
    public Skin LerpingSkin { get; private set; }

    Coroutine skinLerpProcess;

    /// <summary>
    /// progress grows by deltaTime/lerpTime each frame, so 15 seconds at 60 fps takes about 900
    /// frames. The final blend may use progress above 1, which Skin.Lerp clamps to 1, giving the
    /// target's colors exactly.
    /// </summary>
    IEnumerator SkinLerpProcess(Skin previousSkin, float lerpTime)
    {
        float progress = 0;

        // A zero or negative time skips the loop and publishes one fully blended skin, with no
        // division by zero.
        if (lerpTime <= 0)
        {
            progress = 1;
        }

        while (progress < 1)
        {
            LerpingSkin = Skin.Lerp(previousSkin, ActiveSkin, progress);
            OnSkinChangeGlobal.Invoke();

            yield return null;

            progress += Time.deltaTime / lerpTime;
        }

        LerpingSkin = Skin.Lerp(previousSkin, ActiveSkin, progress);
        OnSkinChangeGlobal.Invoke();
    }

    private void StartSkinLerpProcess(Skin previousSkin, float lerpTime)
    {
        // On the very first change there is nothing to blend from, so only OnSkinChange fires and
        // LerpingSkin stays unset.
        if (previousSkin != null)
        {
            // A new change restarts from its own previous skin, the old target, not from the
            // partly blended one.
            if (skinLerpProcess != null)
                StopCoroutine(skinLerpProcess);

            skinLerpProcess = StartCoroutine(SkinLerpProcess(previousSkin, lerpTime));
        }
    }
    #endregion

    public Dictionary<string, Material> SharedMaterialsDictionary = new Dictionary<string, Material>();

    public void Register(SkinColorSetterBehaviour skinColorSetterBehaviour)
    {
        skinColorSetterBehaviour.ChangeSkin(ActiveSkin);
    }

    public void ChangeSkin(Skin skin, float lerpTime)
    {
        Skin previousSkin = ActiveSkin;

        ActiveSkin = skin;

        StartSkinLerpProcess(previousSkin, lerpTime);

        OnSkinChange.Invoke(ActiveSkin);
    }

    public void ChangeSkin(Skin skin)
    {
        ChangeSkin(skin, _lerpTime);
    }

    public void ChangeSkin(int index)
    {
        if (skins.Count > 0)
        {
            // The index wraps, so with 4 skins an index of 5 gives 1.
            selectedSkinIndex = index % skins.Count;

            ChangeSkin(skins[selectedSkinIndex]);
        }
    }

    public void ChangeSkin(SkinChangeProcessType skinChangeProcessType)
    {
        switch (skinChangeProcessType)
        {
            case SkinChangeProcessType.Incremental:
                // Increments the stored index and then wraps, so with 3 skins an index of 2
                // becomes 3 % 3 = 0.
                ChangeSkin((++selectedSkinIndex % skins.Count + skins.Count) % skins.Count);
                break;
            case SkinChangeProcessType.Random:
                ChangeSkin(UnityEngine.Random.Range(0, skins.Count));
                break;
            case SkinChangeProcessType.Decremental:
                // Going below 0 wraps to the last skin, so from 0 with 3 skins it lands on 2.
                ChangeSkin((--selectedSkinIndex < 0 ? Skins.Count - 1 : selectedSkinIndex));
                break;
            default:
                break;
        }
    }

    void Start()
    {
        // Level 1 maps to skin 0, and level 4 with 3 skins maps to skin 0 again.
        ChangeSkin((Singleton<LevelManager>.Instance.Level - 1) % skins.Count);
    }

    private void OnEnable()
    {
        Singleton<LevelManager>.Instance.OnLevelChange.AddListener(OnLevelChange);
    }

    private void OnLevelChange() => ChangeSkin((Singleton<LevelManager>.Instance.Level - 1) % skins.Count);

    private void OnDisable()
    {
        if (Singleton<LevelManager>.Instance != null)
            Singleton<LevelManager>.Instance.OnLevelChange.RemoveListener(OnLevelChange);
    }
}
