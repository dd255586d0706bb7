/*
 * Reports the box collider's size in world units by multiplying its local size by the lossy scale;
 * size 2 at scale 0.5 gives 1.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider2D))]
public class ColliderSize : MonoBehaviour, ISize
{
	protected BoxCollider2D __Collider;

	public virtual BoxCollider2D Collider {
		get {
			return __Collider == null ? __Collider = GetComponent<BoxCollider2D> () : __Collider;
		}
	}

	public Vector2 GetSize ()
	{
		var size = Collider.size;
		size.x *= transform.lossyScale.x;
		size.y *= transform.lossyScale.y;
		return size;
	}

}
