using UnityEngine;

public static class VectorEx
{
    /// <summary>
    /// Squares each component and keeps its sign, as drag does: (-2, 3, 0) gives (-4, 9, 0).
    /// </summary>
    public static Vector3 SquaredKeepSign(Vector3 v)
    {
        return new Vector3(v.x * Mathf.Abs(v.x), v.y * Mathf.Abs(v.y), v.z * Mathf.Abs(v.z));
    }
}
