/*
 * Event banner cell: Init shows the period text in the entity's colour code and a copy of its
 * banner sprite, and a tap calls whatever OnTapBtn holds through GRUtil.SafeCall.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellEvent : CommonButton
{
    [SerializeField] private Image Banner;
    [SerializeField] private TextMeshProUGUI PeriodText;
    private EventEntity EventInfo;

    // イベントタブへ移動
    public System.Action OnTapBtn { get; set; }

    public void Init(EventEntity Entity)
    {
        EventInfo = Entity;
        PeriodText.text = Entity.Period;
        PeriodText.color = GRUtil.GetColorFromCode(Entity.NameColor);
        Banner.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BannerEventPath + Entity.BannerImage));
    }

    protected override void OnButtonDown()
    {
        GRUtil.SafeCall(OnTapBtn); 
    }
}
