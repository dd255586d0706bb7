/*
 * Fills a common popup from a GearBridgeInfo: a non-empty BtnText sets the flag passed as the base
 * Init's third argument and replaces the OK and NO labels, and the description area is resized to
 * its text height.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GRPopupGearBridge : PopupCommon
{
    [SerializeField]
    private RectTransform Content;

    public void Init(GearBridgeManager.GearBridgeInfo GearBridgeInfo)
    {
        var _title = GearBridgeInfo.Title;
        var _desc = GearBridgeInfo.Description;

        bool _forced = !string.IsNullOrEmpty(GearBridgeInfo.BtnText);

        Init(_title, _desc, _forced);

        // Both Description and Content take Description.preferredHeight, measured after the base
        // Init call.
        Description.rectTransform.sizeDelta = new Vector2(Description.rectTransform.sizeDelta.x, Description.preferredHeight);
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, Description.preferredHeight);

        if (_forced)
        {
            OkText.text = GearBridgeInfo.BtnText;
            NoText.text = GM.I.GetWord("gearbridge_no");
        }
    }
}
