using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// X and Z of this vector with the height of another.
    /// </summary>
    public static Vector3 XZ(this Vector3 v, Vector3 height)
    {
        return new Vector3(v.x, height.y, v.z);
    }

    public static Vector3 Y(this Vector3 v)
    {
        return new Vector3(0f, v.y, 0f);
    }

    public static Vector3 YZ(this Vector3 v)
    {
        return new Vector3(0f, v.y, v.z);
    }
}
