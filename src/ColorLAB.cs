/*
 * Stores a color as CIELAB L, A and B plus Alpha, and builds it from sRGB in two steps: RGBtoXYZ
 * linearizes the gamma-encoded channels and mixes them into XYZ, then XYZtoLab divides by the
 * ColorXYZ.D65 white point and applies the curve in Fxyz. Vector4 conversions, the indexer and
 * GetHashCode share one component order: L, A, B, Alpha.
 */
using System;
using UnityEngine;

public struct ColorLAB {
    /// <summary>
    /// Per-component tolerance used by == and !=; Equals does not use it.
    /// </summary>
    public const float COLOR_COMPARISON_EPSILON = 0.01f;

    public float L { get; set; }
    public float A { get; set; }
    public float B { get; set; }
    public float Alpha { get; set; }

    public ColorLAB(float l, float a, float b, float alpha) {
        this.L = l;
        this.A = a;
        this.B = b;
        this.Alpha = alpha;
    }

    /// <summary>
    /// Alpha defaults to 1.
    /// </summary>
    public ColorLAB(float l, float a, float b) : this(l, a, b, 1) { }

    /// <summary>
    /// RGBtoLab works only on r, g and b, so alpha is copied from the Color here instead of from
    /// the converted value.
    /// </summary>
    public ColorLAB(Color color) {
        ColorLAB lab = ColorLAB.RGBtoLab(color.r, color.g, color.b);
        this.L = lab.L;
        this.A = lab.A;
        this.B = lab.B;
        this.Alpha = color.a;
    }

    #region Convert between the different Color-Spaces

    /// <summary>
    /// Convert sRGB to CIE XYZ (doesn't depend on target monitor)
    /// </summary>
    public static ColorXYZ RGBtoXYZ(float r, float g, float b) {
        // Linearize the gamma-encoded RGB components
        r = (r > 0.04045f) ? Mathf.Pow(((r + 0.055f) / 1.055f), 2.4f) : r / 12.92f;
        // Same rule for each channel: 1 stays 1, while 0.04 falls in the linear branch and becomes
        // about 0.0031.
        g = (g > 0.04045f) ? Mathf.Pow(((g + 0.055f) / 1.055f), 2.4f) : g / 12.92f;
        b = (b > 0.04045f) ? Mathf.Pow(((b + 0.055f) / 1.055f), 2.4f) : b / 12.92f;

        // Observer: 2°, Illuminant: D65
        return new ColorXYZ(
            r * 0.4124f + g * 0.3576f + b * 0.1805f,
            r * 0.2126f + g * 0.7152f + b * 0.0722f,
            r * 0.0193f + g * 0.1192f + b * 0.9505f);
    }

    /// <summary>
    /// Convert sRGB to CIELab (uses D65)
    /// </summary>
    public static ColorLAB RGBtoLab(float r, float g, float b) {
        return ColorLAB.XYZtoLab(ColorLAB.RGBtoXYZ(r, g, b));
    }

    /// <summary>
    /// Limit / Control points <para />
    /// Joining point: xn/Xn = yn/Yn = zn/Zn = (6/29)3
    /// </summary>
    static float Fxyz(float t) {
        // Above the threshold t takes the cube root, so Fxyz(1) is 1; at or below it a straight
        // line is used, giving 0.13793103 for t = 0, which makes L exactly 0 for black.
        return ((t > 0.008856f) ? Mathf.Pow(t, (1.0f / 3.0f)) : (7.787f * t + 0.13793103f));
    }

    /// <summary>
    /// Convert CIE XYZ to CIELab (uses D65)
    /// </summary>
    public static ColorLAB XYZtoLab(float x, float y, float z, float alpha) {
        // Each axis is divided by its D65 reference component, so a y equal to ColorXYZ.D65.Y
        // gives L of 100, and A and B are 0 when x and z also match their references.
        return new ColorLAB {
            // CIELAB color space
            L = 116.0f * Fxyz(y / ColorXYZ.D65.Y) - 16.0f,
            A = 500.0f * (Fxyz(x / ColorXYZ.D65.X) - Fxyz(y / ColorXYZ.D65.Y)),
            B = 200.0f * (Fxyz(y / ColorXYZ.D65.Y) - Fxyz(z / ColorXYZ.D65.Z)),
            Alpha = alpha
        };
    }

    public static ColorLAB XYZtoLab(ColorXYZ colorXYZ) {
        return ColorLAB.XYZtoLab(colorXYZ.X, colorXYZ.Y, colorXYZ.Z, colorXYZ.Alpha);
    }

    #endregion

    #region Operators

    public override int GetHashCode() {
        // Hashes all four components, the same set Equals compares, so values that are equal by
        // Equals hash alike.
        return ((Vector4)this).GetHashCode();
    }

    public bool Equals(ColorLAB other) {
        return this.L.Equals(other.L) &&
            this.A.Equals(other.A) &&
            this.B.Equals(other.B) &&
            this.Alpha.Equals(other.Alpha);
    }

    /// <summary>
    /// Null or any other type returns false; a boxed ColorLAB is unboxed and compared exactly.
    /// </summary>
    public override bool Equals(object other) {
        if (!(other is ColorLAB))
            return false;

        return Equals((ColorLAB)other);
    }

    public static bool operator ==(ColorLAB @this, ColorLAB other) {
        // Only L, A and B are compared, each within COLOR_COMPARISON_EPSILON, and Alpha is ignored.
        // Equals compares all four components exactly.
        return (Mathf.Abs(@this.L - other.L) < COLOR_COMPARISON_EPSILON &&
            Mathf.Abs(@this.A - other.A) < COLOR_COMPARISON_EPSILON &&
            Mathf.Abs(@this.B - other.B) < COLOR_COMPARISON_EPSILON);
    }

    public static bool operator !=(ColorLAB @this, ColorLAB other) {
        return (Mathf.Abs(@this.L - other.L) > COLOR_COMPARISON_EPSILON ||
            Mathf.Abs(@this.A - other.A) > COLOR_COMPARISON_EPSILON ||
            Mathf.Abs(@this.B - other.B) > COLOR_COMPARISON_EPSILON);
    }

    /// <summary>
    /// Maps L, A, B and Alpha to x, y, z and w, matching the reverse conversion, so a round trip
    /// keeps every value.
    /// </summary>
    public static implicit operator Vector4(ColorLAB colorLAB) {
        return new Vector4(colorLAB.L, colorLAB.A, colorLAB.B, colorLAB.Alpha);
    }

    public static implicit operator ColorLAB(Vector4 v) {
        return new ColorLAB(v.x, v.y, v.z, v.w);
    }

    /// <summary>
    /// Index 0 to 3 maps to L, A, B and Alpha; any other index throws in both accessors.
    /// </summary>
    public float this[int index] {
        get {
            switch (index) {
                case 0: return this.L;
                case 1: return this.A;
                case 2: return this.B;
                case 3: return this.Alpha;
                default:
                    throw new IndexOutOfRangeException("Invalid Vector3 index!");
            }
        }

        set {
            switch (index) {
                case 0: this.L = value; break;
                case 1: this.A = value; break;
                case 2: this.B = value; break;
                case 3: this.Alpha = value; break;
                default:
                    throw new IndexOutOfRangeException("Invalid Vector3 index!");
            }
        }
    }

    #endregion
}
