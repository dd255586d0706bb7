/*
 * Static helpers that convert between 2D directions and degree angles, rotate vectors about Z, and
 * make random planar vectors.
 */
using UnityEngine;

/// <summary>
/// 数学計算のためのクラス
/// </summary>
public static class GRMathUtil
{
    /// <summary>
    /// Vector2をDegreeに変換する関数。方向ベクトル
    /// </summary>
    public static float Vector2ToDegree(Vector2 Vector)
    {
        // Swapped Atan2 arguments measure from +Y, and negation makes counterclockwise positive,
        // so (1,0) gives -90 and (0,1) gives 0.
        float Radian = Mathf.Atan2(Vector.x, Vector.y);
        float Degree = Radian * Mathf.Rad2Deg * (-1);
        return Degree;
    }

    /// <summary>
    /// 角度を方向ベクトルに変換する
    /// </summary>
    public static Vector2 AngleToVector2(float Angle)
    {
        float Radians = Angle * Mathf.Deg2Rad;
        float Sin = Mathf.Sin(Radians);
        float Cos = Mathf.Cos(Radians);
        // Angle 90 gives (1,0), so this measures clockwise from +Y.
        return new Vector2(Sin, Cos);
    }

    /// <summary>
    /// Vectorをdegree回転させたベクトルを得る
    /// </summary>
    public static Vector2 GetVectorRotate(Vector3 Vector, float Degree)
    {
        Vector3 resultVector = Quaternion.Euler(0, 0, Degree) * Vector;
        return new Vector2(resultVector.x, resultVector.y);
    }

    /// <summary>
    /// 二次元の座標をランダムに返す
    /// </summary>
    public static Vector3 GetRandomDireciton2D()
    {
        // Not normalized: the length lies between 0 and about 1.41.
        float X = Random.Range(-1.0f, 1.0f);
        float Y = Random.Range(-1.0f, 1.0f);
        return new Vector3(X, Y, 0);
    }
}
