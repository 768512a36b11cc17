/// <summary>
/// Returns the cosine of the angle between two 2D or 3D vectors by taking the dot product of their
/// normalized forms, giving a value from -1 to 1.
/// </summary>
public static class MathUtil
{
    public static float GetProjectionValue(UnityEngine.Vector2 lhs, UnityEngine.Vector2 rhs)
    {
        return UnityEngine.Vector2.Dot(lhs.normalized, rhs.normalized);
    }

    public static float GetProjectionValue(UnityEngine.Vector3 lhs, UnityEngine.Vector3 rhs)
    {
        return UnityEngine.Vector3.Dot(lhs.normalized, rhs.normalized);
    }
}
