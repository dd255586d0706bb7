/*
 * Fills a radar chart as a fan of triangles around the center of the rect. SetVolume stores one
 * value per vertex and marks the mesh dirty, and OnPopulateMesh places vertex i at angle 90° −
 * 360°·i/n, at a distance from the center scaled by its value. Nothing is drawn while the largest
 * value is 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レーダーチャート（塗りつぶし）
/// 頂点0が真上で時計回り。各頂点の値(Volume)は0～1で、中心からの距離になる
/// </summary>
public class RadarChartPolygonUGUI : Graphic
{
	[SerializeField]
	[Tooltip("頂点数")]
	private int Vertices = 5;

	private float[] Volumes;

	protected int VerticesCount
	{
		get { return Vertices; }
	}

	/// <summary>
	/// 登録された値の最大（未登録なら0）
	/// </summary>
	protected float MaxVolume
	{
		get { return Volumes == null ? 0 : Volumes.Max(); }
	}

	public void SetVolume(int Index, float Volume)
	{
		if (Volumes == null)
		{
			// Sized from Vertices on the first set, so changing Vertices afterwards does not
			// resize the array.
			Volumes = new float[Vertices];
		}
		Volumes[Index] = Volume;
		SetVerticesDirty();
	}

	public float GetVolume(int Index)
	{
		return Volumes == null ? 0 : Volumes[Index];
	}

	/// <summary>
	/// 0～1の座標を矩形内のローカル座標に変換
	/// </summary>
	protected Vector2 CreatePos(float X, float Y)
	{
		Rect rect = rectTransform.rect;
		return new Vector2(rect.x + rect.width * X, rect.y + rect.height * Y);
	}

	// 頂点設定：中心と各頂点を結ぶ三角形で塗る
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();

		if (MaxVolume == 0)
		{
			return;
		}

		UIVertex v = UIVertex.simpleVert;
		v.color = color;
		v.position = CreatePos(0.5f, 0.5f);
		vh.AddVert(v);

		for (int i = 0; i < VerticesCount; i++)
		{
			float angle = (90 - (360f / VerticesCount) * i) * Mathf.Deg2Rad;
			v.position = CreatePos(0.5f + Mathf.Cos(angle) * 0.5f * GetVolume(i), 0.5f + Mathf.Sin(angle) * 0.5f * GetVolume(i));
			vh.AddVert(v);
		}

		for (int i = 0; i < VerticesCount; i++)
		{
			// Triangle i joins the center (vertex 0) with points i+1 and the next one, wrapping at
			// the end; with 5 points the last is (0, 5, 1).
			vh.AddTriangle(0, i + 1, (i + 1) % VerticesCount + 1);
		}
	}
}
