/*
 * Computes the inner x-edges of the child walls WallRight and WallLeft once in Awake, using each
 * collider's size times its local scale.
 */
using UnityEngine;

using UniRx;

public class WallModel : MonoBehaviour
{
    public InsidePosition InsidePos { get; set; }
    public struct InsidePosition
    {
        public float right;
        public float left;
    }

    private void Awake()
    {
        Transform rightWall = transform.Find("WallRight");
        Vector2 rightCollierSize = Vector2.Scale(rightWall.GetComponent<BoxCollider2D>().size, rightWall.transform.localScale);
        Transform leftWall = transform.Find("WallLeft");
        Vector2 leftColliderSize = Vector2.Scale(leftWall.GetComponent<BoxCollider2D>().size, leftWall.transform.localScale);

        // Each inner edge is the wall's centre minus or plus half its scaled width. For example, a
        // right wall at x=5 with collider width 1 and scale 2 gives right=4.
        InsidePos = new InsidePosition() {
            right = rightWall.transform.position.x - rightCollierSize.x * 0.5f,
            left = leftWall.transform.position.x + leftColliderSize.x * 0.5f,
        };
    }
}
