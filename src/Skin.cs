/*
 * A ScriptableObject asset that holds lists of colors, gradients and sprites, each entry tagged
 * with a SkinColorType. Lookups take the first entry of a matching type. Setters replace the first
 * match in place and do nothing when no entry matches. Lerp builds a new in-memory skin that
 * blends two skins entry by entry, for colors and gradients only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class Skin : ScriptableObject
{
    public List<SkinColor> Colors = new List<SkinColor>();
    public List<SkinGradient> Gradients = new List<SkinGradient>();
    public List<SkinSprite> Sprites = new List<SkinSprite>();

    /// <summary>
    /// Find returns a default SkinColor when no entry matches, so a missing type yields a color
    /// with all channels zero rather than an error.
    /// </summary>
    public Color GetColor(SkinColorType skinColorType) =>
        Colors.Find((SkinColor el) => el.SkinColorType == skinColorType).Color;

    public void SetColor(SkinColorType skinColorType, Color color)
    {
        for (int i = 0; i < Colors.Count; i++)
            if (Colors[i].SkinColorType == skinColorType)
            {
                // Entries are structs, so the element is rebuilt and stored back; changing a copy
                // would leave the list as it was.
                Colors[i] = new SkinColor(skinColorType, color);
                return;
            }
    }

    /// <summary>
    /// Returns every matching color in list order, or an empty list when none match.
    /// </summary>
    public List<Color> GetColors(SkinColorType skinColorType) =>
        Colors.FindAll((SkinColor el) => el.SkinColorType == skinColorType).ConvertAll<Color>((SkinColor e) => e.Color);

    static readonly Gradient s_defaultGradient = new Gradient();

    /// <summary>
    /// A missing type, or an entry with no gradient, gives a null Gradient, so the shared static
    /// Gradient is returned instead.
    /// </summary>
    public Gradient GetGradient(SkinColorType skinColorType) =>
        Gradients.Find((SkinGradient el) => el.SkinColorType == skinColorType).Gradient ?? s_defaultGradient;

    public void SetGradient(SkinColorType skinColorType, Gradient gradient)
    {
        for (int i = 0; i < Gradients.Count; i++)
            if (Gradients[i].SkinColorType == skinColorType)
            {
                Gradients[i] = new SkinGradient(skinColorType, gradient);
                return;
            }
    }

    public List<Gradient> GetGradients(SkinColorType skinColorType)=>
        Gradients.FindAll((SkinGradient el) => el.SkinColorType == skinColorType).ConvertAll<Gradient>((SkinGradient e) => e.Gradient);

    public Sprite GetSprite(SkinColorType skinColorType) =>
        Sprites.Find((SkinSprite el) => el.SkinColorType == skinColorType).Sprite;

    public void SetSprite(SkinColorType skinColorType, Sprite sprite)
    {
        for (int i = 0; i < Sprites.Count; i++)
            if (Sprites[i].SkinColorType == skinColorType)
            {
                Sprites[i] = new SkinSprite(skinColorType, sprite);
                return;
            }
    }

    public List<Sprite> GetSprites(SkinColorType skinColorType)=>
        Sprites.FindAll((SkinSprite el) => el.SkinColorType == skinColorType).ConvertAll<Sprite>((SkinSprite e) => e.Sprite);

    public static Skin Lerp(Skin left, Skin right, float t)
    {
        // A t outside 0..1 is clamped, so 1.4 becomes 1 and the unclamped blends below stay
        // between the two inputs.
        t = Mathf.Clamp01(t);

        // Pairs are matched by list position, not by type, and only as many entries as the shorter
        // list are made. Each entry takes the left skin's type, and the result has no sprites.
        Skin skin = ScriptableObject.CreateInstance<Skin>();

        //Interpolation for colors
        for (int i = 0; i < left.Colors.Count && i < right.Colors.Count; i++)
            skin.Colors.Add(new SkinColor(left.Colors[i].SkinColorType, Color.LerpUnclamped(left.Colors[i].Color, right.Colors[i].Color, t)));

        //Interpolation for gradients
        for (int i = 0; i < left.Gradients.Count && i < right.Gradients.Count; i++)
        {
            // Each blended gradient is resampled: both sources are evaluated at six evenly spaced
            // times and blended, so keys at other times are only approximated, and alpha is fixed
            // at fully opaque.
            Gradient gradient = new Gradient();

            //Alpha
            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[]
            {
                new GradientAlphaKey(1, 0),
                new GradientAlphaKey(1, 1),
            };

            //Color 
            GradientColorKey[] colorKeys = new GradientColorKey[6];
            // The first key samples time 0. The loop below produces times j/5, so the 6 keys run
            // evenly from 0 to 1.
            colorKeys[0].color = Color.LerpUnclamped(
                left.Gradients[i].Gradient.Evaluate(0),
                right.Gradients[i].Gradient.Evaluate(0),
                t); colorKeys[0].time = 0;

            for (int j = 1; j < colorKeys.Length; j++)
            {
                float time = j / (colorKeys.Length - 1f);

                colorKeys[j].color = Color.LerpUnclamped(
                    left.Gradients[i].Gradient.Evaluate(time),
                    right.Gradients[i].Gradient.Evaluate(time),
                    t);

                colorKeys[j].time = time;
            }


            // SetKeys gives the new Gradient exactly these six color keys and two alpha keys.
            gradient.SetKeys(colorKeys, alphaKeys);

            skin.Gradients.Add(new SkinGradient(left.Gradients[i].SkinColorType, gradient));
        }

        // The result is a fresh runtime instance, not a saved asset; each call makes another one.
        return skin;
    }
}
