/*
 * Draws the outlines of 2D colliders with LineRenderers. Each CreateLineRenderer overload turns
 * one collider shape into point lists in the collider's local space, and Create builds one child
 * GameObject per list, holding a local-space LineRenderer and this component. The overloads are
 * iterators, so no object is created until the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 2Dコライダーの輪郭を線で描くデバッグ用コンポーネント（コライダーの子に作る）
/// </summary>
public class ColliderRenedrer : MonoBehaviour
{
	private const int CircleSegments = 32;

	public static IEnumerable<ColliderRenedrer> CreateLineRenderer(BoxCollider2D Collider)
	{
		// Corners run clockwise from bottom-left; e.g. size 2x1 with offset 0 gives (-1,-0.5),
		// (-1,0.5), (1,0.5), (1,-0.5).
		Vector2 half = Collider.size * 0.5f;
		Vector2 o = Collider.offset;
		var points = new[]
		{
			o + new Vector2(-half.x, -half.y), o + new Vector2(-half.x, half.y),
			o + new Vector2(half.x, half.y), o + new Vector2(half.x, -half.y),
		};
		yield return Create(Collider, points, true);
	}

	public static IEnumerable<ColliderRenedrer> CreateLineRenderer(EdgeCollider2D Collider)
	{
		// An edge is an open polyline, so the line is not closed back to its first point.
		yield return Create(Collider, Collider.points.Select(p => p + Collider.offset).ToArray(), false);
	}

	public static IEnumerable<ColliderRenedrer> CreateLineRenderer(PolygonCollider2D Collider)
	{
		for (int i = 0; i < Collider.pathCount; i++)
		{
			yield return Create(Collider, Collider.GetPath(i).Select(p => p + Collider.offset).ToArray(), true);
		}
	}

	public static IEnumerable<ColliderRenedrer> CreateLineRenderer(CircleCollider2D Collider)
	{
		var points = new Vector2[CircleSegments];
		for (int i = 0; i < CircleSegments; i++)
		{
			// Steps of 2π/32 stop one step short of a full turn, and the looped line closes the
			// last gap.
			float angle = 2f * Mathf.PI * i / CircleSegments;
			points[i] = Collider.offset + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Collider.radius;
		}
		yield return Create(Collider, points, true);
	}

	private static ColliderRenedrer Create(Collider2D Collider, Vector2[] Points, bool Loop)
	{
		var obj = new GameObject("ColliderRenderer");
		obj.transform.SetParent(Collider.transform, false);
		var line = obj.AddComponent<LineRenderer>();
		line.useWorldSpace = false;
		line.loop = Loop;
		line.positionCount = Points.Length;
		line.SetPositions(Points.Select(p => (Vector3)p).ToArray());
		return obj.AddComponent<ColliderRenedrer>();
	}
}
