/*
 * Shows an upcoming event's character message, period and banner; it is a plain MonoBehaviour with
 * no tap handling.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellEventPrepare : MonoBehaviour
{
    [SerializeField] private Image Banner;
    [SerializeField] private TextMeshProUGUI CharaText;
    [SerializeField] private TextMeshProUGUI PeriodText;

    public void Init(EventPrepareEntity Entity)
    {
        CharaText.text = Entity.CharaMessage;
        PeriodText.text = Entity.Period;
        Banner.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BannerEventPath + Entity.BannerImage));
    }
}
