/*
 * Serializable pair of a SkinColorType and a Color, one entry of a Skin's color list.
 */
using System;
using UnityEngine;

[Serializable]
public struct SkinColor
{
    public SkinColorType SkinColorType;
    public Color Color;

    public void SetColor(Color color)
    {
        Color = color;
    }

    public SkinColor(SkinColorType skinColorType, Color color)
    {
        SkinColorType = skinColorType;
        Color = color;
    }
}
