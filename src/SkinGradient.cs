/*
 * Serializable pair of a SkinColorType and a Gradient, stored in a Skin's gradient list.
 */
using System;
using UnityEngine;

[Serializable]
public struct SkinGradient
{
    public SkinColorType SkinColorType;
    public Gradient Gradient;

    public SkinGradient(SkinColorType skinColorType, Gradient gradient)
    {
        SkinColorType = skinColorType;
        Gradient = gradient;
    }
}
