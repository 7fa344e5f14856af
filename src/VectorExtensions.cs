using UnityEngine;

/// <summary>
/// Small helpers on Unity vectors.
/// </summary>
public static class VectorExtensions
{
    /// <summary>
    /// A copy with x and y multiplied by the given factors; z is kept.
    /// </summary>
    public static Vector3 ScaleXY(this Vector3 vector, float x, float y)
    {
        return new Vector3(vector.x * x, vector.y * y, vector.z);
    }
}
