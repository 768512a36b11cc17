/*
 * Skin setter that skips the base targets and instead sets the scene's fog color from one skin
 * gradient, switching fog on when it wakes.
 */
using UnityEngine;

//Requires: Skin Color Setter

public class SkinColorSetterFogBehaviour : SkinColorSetterBehaviour
{
    public SkinColorType FogCT;

    [Range(0, 1f)]
    [SerializeField] float fogColorGradientRelativeHeight = 0.5f;

    public override void ChangeSkin(Skin skin)
    {
        if (skin == null)
            return;

        // A height of 0.2 samples the gradient at 0.8, so higher values read nearer the gradient's
        // start.
        RenderSettings.fogColor = skin.GetGradient(FogCT).Evaluate(1 - fogColorGradientRelativeHeight);
    }

    public override void Awake()
    {
        base.Awake();

        RenderSettings.fog = true;
    }
}
