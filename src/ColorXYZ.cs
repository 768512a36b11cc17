/*
 * Stores a colour as X, Y and Z channels plus an alpha. Each channel is clamped between zero and
 * the D65 reference white for that channel, while Alpha is left unclamped. The colour converts
 * both ways to Unity's Vector4. There are two kinds of equality: Equals compares all four channels
 * exactly, while == and != compare only X, Y and Z within a tolerance taken from ColorLAB.
 */
using System;
using UnityEngine;
public class ColorXYZ
{
	/// <summary>
	/// Reference white whose three values are the upper bounds used by every clamp in this class.
	/// </summary>
	public static readonly ColorXYZ D65 = new ColorXYZ (0.9505f, 1.0000f, 1.0890f);

	private float x;
	private float y;
	private float z;

	public float X
	{
		get => x;
		// Clamps into [0, 0.9505], e.g. 1.2 becomes 0.9505 and -0.1 becomes 0; the Y and Z setters
		// clamp the same way to their own ceilings.
		set => x = value > 0.9505f ? 0.9505f : value < 0 ? 0 : value;
	}

	public float Y
	{
		get => y;
		set => y = value > 1.0000f ? 1.0000f : value < 0 ? 0 : value;
	}

	public float Z
	{
		get => z;
		set => z = value > 1.0890f ? 1.0890f : value < 0 ? 0 : value;
	}

	public float Alpha
	{
		get;
		set;
	}

	public ColorXYZ (float x, float y, float z, float alpha)
	{
		// Writes the fields directly but applies the same clamps as the setters.
		this.x = x > 0.9505f ? 0.9505f : x < 0 ? 0 : x;
		this.y = y > 1.0000f ? 1.0000f : y < 0 ? 0 : y;
		this.z = z > 1.0890f ? 1.0890f : z < 0 ? 0 : z;
		this.Alpha = alpha;
	}

	public ColorXYZ (float x, float y, float z) : this(x, y, z, 1f) {}

	public override int GetHashCode ()
	{
		// Hashes all four channels through the Vector4 conversion, which matches Equals because
		// Equals also compares Alpha.
		return ((Vector4)this).GetHashCode ();
	}

	public bool Equals (ColorXYZ other)
	{
		// Exact float comparison that includes Alpha, so two colours can be == yet not Equal.
		return (!ReferenceEquals (other, null) && this.X.Equals (other.X) && this.Y.Equals (other.Y) && this.Z.Equals (other.Z) && this.Alpha.Equals (other.Alpha));
	}

	public override bool Equals (object other)
	{
		if (!(other is ColorXYZ))
			return false;

		return Equals ((ColorXYZ)other);
	}

	/// <summary>
	/// Tolerance of 0.01 per channel, ignoring Alpha; a difference of exactly 0.01 makes both ==
	/// and != false. A null colour equals only null.
	/// </summary>
	public static bool operator== (ColorXYZ @this, ColorXYZ other)
	{
		if (ReferenceEquals (@this, null) || ReferenceEquals (other, null))
			return ReferenceEquals (@this, other);
		return (Mathf.Abs (@this.X - other.X) < ColorLAB.COLOR_COMPARISON_EPSILON && Mathf.Abs (@this.Y - other.Y) < ColorLAB.COLOR_COMPARISON_EPSILON && Mathf.Abs (@this.Z - other.Z) < ColorLAB.COLOR_COMPARISON_EPSILON);
	}

	public static bool operator!= (ColorXYZ @this, ColorXYZ other)
	{
		if (ReferenceEquals (@this, null) || ReferenceEquals (other, null))
			return !ReferenceEquals (@this, other);
		return (Mathf.Abs (@this.X - other.X) > ColorLAB.COLOR_COMPARISON_EPSILON || Mathf.Abs (@this.Y - other.Y) > ColorLAB.COLOR_COMPARISON_EPSILON || Mathf.Abs (@this.Z - other.Z) > ColorLAB.COLOR_COMPARISON_EPSILON);
	}

	public static implicit operator Vector4 (ColorXYZ colorXYZ)
	{
		return new Vector4 (colorXYZ.X, colorXYZ.Y, colorXYZ.Z, colorXYZ.Alpha);
	}

	/// <summary>
	/// The w component becomes Alpha, and x, y and z are clamped by the constructor, so a Vector4
	/// outside the ranges does not survive the round trip.
	/// </summary>
	public static implicit operator ColorXYZ (Vector4 v)
	{
		return new ColorXYZ (v.x, v.y, v.z, v.w);
	}
}
