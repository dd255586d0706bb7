/*
 * Lazily finds the "Body" child's BoxCollider2D and caches it in __Collider.
 */
using UnityEngine;

/// <summary>
/// プレイヤー当たり判定
/// </summary>
public class PlayerColliderSize : ColliderSize
{
    override public BoxCollider2D Collider { get { return ( __Collider == null) ? ( __Collider = gameObject.transform.Find( "Body" ).GetComponent<BoxCollider2D>() ) : __Collider; } }
}
