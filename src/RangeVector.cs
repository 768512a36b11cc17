/*
 * Serializable min/max pairs that return random values through UnityEngine.Random. GetRandom draws
 * each component independently, whereas GetRandomPointOnLine draws one point on the segment from
 * Min to Max, so all components move together.
 */
using UnityEngine;

[System.Serializable]
public abstract class Range<TValue>
{
	public TValue Min;
	public TValue Max;
	public abstract TValue GetRandom();
}

[System.Serializable]
public class RangeInt : Range<int>
{
	public override int GetRandom()
	{
		// The integer overload excludes Max, e.g. Min 1 and Max 4 yield 1, 2 or 3; the float
		// version below includes Max.
		return Random.Range(Min, Max);
	}
}

[System.Serializable]
public class RangeFloat : Range<float>
{
	public override float GetRandom()
	{
		return Random.Range(Min, Max);
	}
}

[System.Serializable]
public abstract class RangeVector<TVector> : Range<TVector>
{
	public abstract TVector GetRandomPointOnLine();
}

[System.Serializable]
public class RangeVector2 : RangeVector<Vector2>
{
	public override Vector2 GetRandomPointOnLine()
	{
		return Vector2.Lerp(Min, Max, Random.value);
	}

	public override Vector2 GetRandom()
	{
		return new Vector2(Random.Range(Min.x, Max.x), Random.Range(Min.y, Max.y));
	}
}

[System.Serializable]
public class RangeVector3 : RangeVector<Vector3>
{
	public override Vector3 GetRandomPointOnLine()
	{
		return Vector3.Lerp(Min, Max, Random.value);
	}

	public override Vector3 GetRandom()
	{
		return new Vector3(Random.Range(Min.x, Max.x), Random.Range(Min.y, Max.y), Random.Range(Min.z, Max.z));
	}
}
