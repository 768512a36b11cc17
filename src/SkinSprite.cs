/*
 * Serializable pair of a SkinColorType and a Sprite, stored in a Skin's sprite list.
 */
using System;
using UnityEngine;

[Serializable]
public struct SkinSprite
{
    public SkinColorType SkinColorType;
    public Sprite Sprite;

    public SkinSprite(SkinColorType skinColorType, Sprite sprite)
    {
        SkinColorType = skinColorType;
        Sprite = sprite;
    }
}
