/*
 * Gacha history row showing the drawn ball's name and the draw time.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryContent : MonoBehaviour
{
    [SerializeField] private Text Text_Name;
    [SerializeField] private Text Text_Date;
    [SerializeField] private GameObject BallThumbObject;

    public void Init(PlayerGachaHistoryEntity Entity)
    {
        var month = GRTimeUtil.GetDateTime(Entity.Time);
        // Uses a 24-hour clock, with the date parts separated by slashes and then the time.
        var time = month.ToString("yyyy/MM/dd/HH:mm:ss");

        var ball = Entity.GetBallEntity();
        Text_Name.text = ball.Name;
        Text_Date.text = time;
    }
}
