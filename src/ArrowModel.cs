/*
 * Drives the aim arrow shown while pulling: Init reads the distance limits and picks the main or
 * enemy arrow child, TransformationArrow rotates and stretches it for each input, and ArrowDestroy
 * resumes block time and removes the arrow.
 */
using UnityEngine;

public class ArrowModel : MonoBehaviour {

    public Vector2 PullBeganPos { get; set; }
    private float MinArrowDistance = 0;
    private float MaxArrowDistance = 0;

    public Vector2 GetArrowDirection(GameObject Arrow)
    {
        // The result is the arrow's local up axis in world space: a z rotation of 0 gives (0,1),
        // and 90 degrees gives (-1,0).
        float angle = Arrow.transform.eulerAngles.z * Mathf.Deg2Rad;

        //指定の角度を軸にしてステックが引っ張られている方向のベクトルを算出
        Vector2 Direction = new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle));
        Direction.Normalize();

        return Direction;
    }

    public void Init(bool IsMainArrow)
    {
        MinArrowDistance = GM.I.GetParam("min_arrow_distance");
        MaxArrowDistance = GM.I.GetParam("max_arrow_distance");
        PullBeganPos = Vector2.zero;
        transform.Find("MainArrow").gameObject.SetActive(IsMainArrow);
        transform.Find("EnemyArrow").gameObject.SetActive(!IsMainArrow);
        // The arrow stays hidden until a TransformationArrow call brings a pull at least
        // min_arrow_distance long.
        gameObject.SetActive(false);
    }

    public void TransformationArrow(float Degree, float Scale)
    {
        // 一定の長さ以上矢印の長さが行ったら見せる
        gameObject.SetActive(Scale >= MinArrowDistance);
        // プレイヤーの引っ張り角度でキャラクターの口の向きを作成
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, Degree);

        // Example: with a max of 3, a pull scale of 5 draws the arrow 3 long; only the y axis
        // stretches.
        if (Scale >= MaxArrowDistance)
        {
            Scale = MaxArrowDistance;
        }
        // プレイヤーの引っ張り具合で口の大きさを作成
        gameObject.transform.localScale = new Vector3(1, Scale, 1);
    }

    public void ArrowDestroy()
    {
        SVC.Block.IsTimeStop = false;
        Destroy(gameObject);
    }
}
