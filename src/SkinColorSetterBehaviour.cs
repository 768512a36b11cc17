/*
 * Applies the active skin's colors, gradients and sprites to the Unity components on the same
 * GameObject, each target picking its entry through its own SkinColorType field. Awake caches the
 * components. OnEnable applies the active skin at once and then subscribes either to the per-skin
 * change event or to the global event that drives a blended transition. Materials that get
 * recolored are copied and cached in the SkinsManager's shared dictionary, so objects that resolve
 * to the same key share one copy and the original asset is not edited. A coroutine can also keep
 * sampling the graphic's gradient through a function the caller supplies.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkinColorSetterBehaviour : MonoBehaviour
{
    /// <summary>
    /// When false, GetMaterial keys materials by this GameObject's id, which gives the object its
    /// own copies. Once that id is stored it stays, because baseMaterialId is then no longer empty.
    /// </summary>
    public bool IsActive = true;

    /// <summary>
    /// Normal applies each new skin at once through OnSkinChange. Lerp follows SkinsManager's
    /// blended LerpingSkin through OnSkinChangeGlobal.
    /// </summary>
    public enum SkinChangeType
    {
        Normal, Lerp
    }

    [SerializeField] SkinChangeType skinChangeType = SkinChangeType.Lerp;

    private Dictionary<string, Material> SharedMaterialsDictionary
    {
        get
        {
            // Instance is null once the application is quitting, so this falls back to a scene
            // search.
            SkinsManager skinsManager = Singleton<SkinsManager>.Instance;

            if (skinsManager == null)
                skinsManager = FindObjectOfType<SkinsManager>();

            return skinsManager.SharedMaterialsDictionary;
        }
    }

    /// <summary>
    /// Each field is null when its component is absent, and every changer checks it before use, so
    /// calling this again picks up components added later. targetRenderer is whichever Renderer
    /// GetComponent finds first, so it may be the same component as targetMesh.
    /// </summary>
    public void SetupTargets()
    {
        targetGraphic = GetComponent<Graphic>();
        targetTextMeshPro = GetComponent<TMP_Text>();
        targetMesh = GetComponent<MeshRenderer>();
        targetCamera = GetComponent<Camera>();
        targetSpriteRenderer = GetComponent<SpriteRenderer>();
        gradientBackground = GetComponent<GradientBackground>();
        targetTrailRenderer = GetComponent<TrailRenderer>();
        targetParticleSystem = GetComponent<ParticleSystem>();
        targetRenderer = GetComponent<Renderer>();
    }

    /// <summary>
    /// Awake runs before OnEnable, so overrides must call base to have the targets cached before
    /// the first ChangeSkin.
    /// </summary>
    public virtual void Awake()
    {
        SetupTargets();
    }

    public void Start()
    {
        // Applies the active skin again after every object's Awake and OnEnable have run.
        Singleton<SkinsManager>.Instance.Register(this);
    }

    /// <summary>
    /// The cache key is baseMaterialId plus the given key, where baseMaterialId is the instance id
    /// of the first material passed in. For example, base id 1234 and key "abc" give "1234abc",
    /// shared by every setter whose first material had that id.
    /// </summary>
    public Material GetMaterial(string materialKey, Material materialBase)
    {
        if (string.IsNullOrEmpty(baseMaterialId))
            baseMaterialId = materialBase.GetInstanceID().ToString();

        if (!IsActive)
            baseMaterialId = gameObject.GetInstanceID().ToString();

        materialKey = baseMaterialId + materialKey;

        // A cached entry with a different shader is not reused; the new copy replaces it under
        // the same key.
        if (SharedMaterialsDictionary.ContainsKey(materialKey) &&
           SharedMaterialsDictionary[materialKey].shader == materialBase.shader)
            return SharedMaterialsDictionary[materialKey];

        // A new copy is made only on the first request for a key or after a shader change, and it
        // overwrites the cache entry.
        Material material = new Material(materialBase);

        SharedMaterialsDictionary[materialKey] = material;

        return SharedMaterialsDictionary[materialKey];
    }

    /// <summary>
    /// Prefixes the GameObject's instance id so the key is unique to this object; the string
    /// overload then adds baseMaterialId in front as well.
    /// </summary>
    public Material GetMaterial(SkinColorType skinTag, Material materialBase)
    {
        return GetMaterial(gameObject.GetInstanceID().ToString() + skinTag.ToString(), materialBase);
    }

    #region Changers

    /// <summary>
    /// Only the gradient background and the trail renderer take a gradient; other targets are left
    /// alone.
    /// </summary>
    public virtual void GradientChangeSkin(Gradient gradient)
    {
        if (gradientBackground)
        {
            gradientBackground.Gradient = gradient;
            gradientBackground.UpdateMaterial();
        }

        if (targetTrailRenderer)
            targetTrailRenderer.colorGradient = gradient;
    }

    /// <summary>
    /// Applies one color type to every target, unlike ChangeSkin(Skin), which uses each target's
    /// own field; None leaves all targets as they are.
    /// </summary>
    public virtual void ChangeSkin(Skin skin, SkinColorType skinColorType)
    {
        if (skinColorType == SkinColorType.None)
            return;

        ColorChangeSkin(skin.GetColor(skinColorType));
        GradientChangeSkin(skin.GetGradient(skinColorType));
    }

    /// <summary>
    /// Samples the active skin's GraphicCT gradient at the given position, so 0.5 takes its
    /// midpoint, and sends that color to every color target.
    /// </summary>
    public void SetGradientValue(float normalizedValue)
    {
        ColorChangeSkin(Singleton<SkinsManager>.Instance.ActiveSkin.GetGradient(GraphicCT).Evaluate(normalizedValue));
    }

    /// <summary>
    /// Runs until stopped, applying the function's value every fixedDeltaTime seconds; one
    /// WaitForSeconds object serves every wait.
    /// </summary>
    IEnumerator GradientFunctionEvaluation(Func<float> evaluationFunction, float fixedDeltaTime)
    {
        var waitForSeconds = new WaitForSeconds(fixedDeltaTime);

        while (true)
        {
            SetGradientValue(evaluationFunction.Invoke());

            yield return waitForSeconds;
        }
    }

    public void StopGradientFunctionEvaluation()
    {
        if (gradientFunctionEvaluationProcess != null)
            StopCoroutine(gradientFunctionEvaluationProcess);
    }

    public void StartGradientFunctionEvaluation(Func<float> evaluationFunction, float fixedDeltaTime)
    {
        // Stopping the previous run first keeps at most one evaluation running per behaviour.
        StopGradientFunctionEvaluation();
        gradientFunctionEvaluationProcess = StartCoroutine(GradientFunctionEvaluation(evaluationFunction, fixedDeltaTime));
    }

    /// <summary>
    /// The graphic, text outline and mesh keep their current alpha, so only RGB changes there. The
    /// camera, sprite and particle start color take the full color, alpha included.
    /// </summary>
    public virtual void ColorChangeSkin(Color color)
    {
        if (targetGraphic)
        {
            Color graphicColor = color;
            graphicColor.a = targetGraphic.color.a;
            targetGraphic.color = graphicColor;
        }

        if (targetTextMeshPro)
        {
            Color textOutlineColor = color;
            textOutlineColor.a = targetTextMeshPro.fontSharedMaterial.GetColor("_OutlineColor").a;

            // The font material is swapped for a cached copy before the outline is set, so the
            // shared font material itself is not recolored.
            targetTextMeshPro.fontSharedMaterial =
                GetMaterial(GraphicCT.ToString() + TMProOutlineCT.ToString(),
                            targetTextMeshPro.fontSharedMaterial);

            targetTextMeshPro.fontSharedMaterial.SetColor("_OutlineColor", textOutlineColor);
        }

        if (targetMesh)
        {
            Color meshColor = color;
            meshColor.a = targetMesh.sharedMaterial.color.a;

            targetMesh.sharedMaterial =
                GetMaterial(targetMesh.sharedMaterial.shader.name + MeshCT.ToString(), targetMesh.sharedMaterial);

            targetMesh.sharedMaterial.color = meshColor;
        }

        if (targetCamera)
        {
            targetCamera.backgroundColor = color;
        }

        if (targetSpriteRenderer)
        {
            targetSpriteRenderer.color = color;
        }

        if (targetParticleSystem)
        {
            var main = targetParticleSystem.main;

            main.startColor = color;
        }
    }

    /// <summary>
    /// Each target is skinned only when its component exists and its type field is not None; None
    /// keeps that target's current look. Text and mesh materials are still swapped for cached
    /// copies when their type is None.
    /// </summary>
    public virtual void ChangeSkin(Skin skin)
    {
        if (skin == null)
            return;

        Color objColor = Color.black;

        if (targetTextMeshPro)
        {
            // This key includes the shader name, so it differs from the key ColorChangeSkin builds
            // for the same text, and the two can hold separate copies.
            targetTextMeshPro.fontSharedMaterial =
                GetMaterial(targetTextMeshPro.fontSharedMaterial.shader.name + GraphicCT.ToString() + TMProOutlineCT.ToString(),
                            targetTextMeshPro.fontSharedMaterial);
        }

        if (targetGraphic && GraphicCT != SkinColorType.None)
        {
            objColor = skin.GetColor(GraphicCT);

            objColor.a = targetGraphic.color.a;

            targetGraphic.color = objColor;
        }

        if (targetTextMeshPro && TMProOutlineCT != SkinColorType.None)
        {
            Color outlineColor = skin.GetColor(TMProOutlineCT);
            outlineColor.a = targetTextMeshPro.fontSharedMaterial.GetColor("_OutlineColor").a;

            targetTextMeshPro.fontSharedMaterial.SetColor("_OutlineColor", outlineColor);
        }

        if (targetMesh)
        {
            targetMesh.sharedMaterial =
                GetMaterial(targetMesh.sharedMaterial.shader.name + MeshCT.ToString(), targetMesh.sharedMaterial);

            if (MeshCT != SkinColorType.None)
            {
                Color meshColor = skin.GetColor(MeshCT);
                meshColor.a = targetMesh.sharedMaterial.color.a;

                targetMesh.sharedMaterial.color = meshColor;
            }
        }

        if (targetCamera && CameraCT != SkinColorType.None)
        {
            Color cameraColor = skin.GetColor(CameraCT);

            targetCamera.backgroundColor = cameraColor;
        }

        if (targetSpriteRenderer && SpriteRendererCT != SkinColorType.None)
        {
            // A matching sprite wins. Only when the skin has no sprite for this type is the
            // renderer tinted instead, and a missing color then gives transparent black.
            Sprite sprite = skin.GetSprite(SpriteRendererCT);

            if (sprite != null)
                targetSpriteRenderer.sprite = sprite;
            else
            {
                Color spriteColor = skin.GetColor(SpriteRendererCT);

                targetSpriteRenderer.color = spriteColor;
            }
        }

        if (gradientBackground && BackgroundCT != SkinColorType.None)
        {
            gradientBackground.Gradient = skin.GetGradient(BackgroundCT);
            gradientBackground.UpdateMaterial();
        }

        if (targetTrailRenderer && TrailRendererCT != SkinColorType.None)
            targetTrailRenderer.colorGradient = skin.GetGradient(TrailRendererCT);

        if (targetParticleSystem)
        {
            // Skipped when the Renderer has no material, since there is nothing to copy.
            if (targetRenderer && targetRenderer.sharedMaterial != null)
            {
                targetRenderer.sharedMaterial =
                    GetMaterial(targetRenderer.sharedMaterial.shader.name + PSMeshColorCT.ToString(), targetRenderer.sharedMaterial);

                if (PSMeshColorCT != SkinColorType.None)
                    targetRenderer.sharedMaterial.color = skin.GetColor(PSMeshColorCT);
            }

            if (PSStartColorCT != SkinColorType.None)
            {
                var main = targetParticleSystem.main;

                main.startColor = skin.GetColor(PSStartColorCT);
            }

            if (PSColorOverLifetimeCT != SkinColorType.None)
            {
                var colorOverLifetimeModule = targetParticleSystem.colorOverLifetime;

                colorOverLifetimeModule.color = skin.GetGradient(PSColorOverLifetimeCT);
            }

            if (PSColorBySpeedCT != SkinColorType.None)
            {
                var colorBySpeed = targetParticleSystem.colorBySpeed;

                colorBySpeed.color = skin.GetGradient(PSColorBySpeedCT);
            }
        }
    }

    /// <summary>
    /// Applies the blend SkinsManager is producing. LerpingSkin is null before any transition, and
    /// ChangeSkin then returns early.
    /// </summary>
    public void ChangeSkinToLerpingSkin()
    {
        if (Singleton<SkinsManager>.Instance != null)
            ChangeSkin(Singleton<SkinsManager>.Instance.LerpingSkin);
    }
    #endregion

    #region Colors
    //groups
    public SkinColorType GraphicCT;
    /// <summary>
    /// Each type field selects which skin entry drives the matching target; None skips that target
    /// in ChangeSkin(Skin).
    /// </summary>
    public SkinColorType TMProOutlineCT;
    public SkinColorType MeshCT;
    public SkinColorType CameraCT;
    public SkinColorType SpriteRendererCT;
    public SkinColorType BackgroundCT;
    public SkinColorType TrailRendererCT;
    public SkinColorType PSMeshColorCT;
    public SkinColorType PSStartColorCT;
    public SkinColorType PSColorOverLifetimeCT;
    public SkinColorType PSColorBySpeedCT;
    //full objects
    private Graphic targetGraphic;
    /// <summary>
    /// Filled by SetupTargets and null when the component is absent.
    /// </summary>
    private TMP_Text targetTextMeshPro;
    private MeshRenderer targetMesh;
    private Camera targetCamera;
    private SpriteRenderer targetSpriteRenderer;
    private GradientBackground gradientBackground;
    private TrailRenderer targetTrailRenderer;
    private ParticleSystem targetParticleSystem;
    private Renderer targetRenderer;

    /// <summary>
    /// Instance id of the first base material seen, or of this GameObject when IsActive is false;
    /// it is the prefix of every cache key.
    /// </summary>
    string baseMaterialId;

    #endregion

    #region GradientFunctionEvaluation

    /// <summary>
    /// Handle of the running gradient evaluation, kept so that a new start can stop the old one.
    /// </summary>
    Coroutine gradientFunctionEvaluationProcess;

    #endregion

    private void OnEnable()
    {
        // Runs on every enable, so an object reactivated after skin changes catches up at once.
        ChangeSkin(Singleton<SkinsManager>.Instance.ActiveSkin);

        switch (skinChangeType)
        {
            case SkinChangeType.Normal:
                Singleton<SkinsManager>.Instance.OnSkinChange.AddListener(ChangeSkin);
                break;
            case SkinChangeType.Lerp:
                Singleton<SkinsManager>.Instance.OnSkinChangeGlobal.AddListener(ChangeSkinToLerpingSkin);
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
        // Instance is null while the application quits, so unsubscribing is skipped then.
        if (Singleton<SkinsManager>.Instance != null)
            switch (skinChangeType)
            {
                case SkinChangeType.Normal:
                    Singleton<SkinsManager>.Instance.OnSkinChange.RemoveListener(ChangeSkin);
                    break;
                case SkinChangeType.Lerp:
                    Singleton<SkinsManager>.Instance.OnSkinChangeGlobal.RemoveListener(ChangeSkinToLerpingSkin);
                    break;
                default:
                    break;
            }
    }
}
