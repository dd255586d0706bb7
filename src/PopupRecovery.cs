/*
 * Recovery popup: Awake sets the description, initialises one selectable ball per party member and
 * hides the spare toggles, and OK passes the selected ball's party index to RecoveryEvent.
 */
using UniRx;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// ポップアップ回復.
/// </summary>
public class PopupRecovery : BasePopup {

    /// <summary>
    /// 回復対象君選択.
    /// </summary>
    [SerializeField]
    private GameObject[] BallToggles = new GameObject[3];

	/// <summary>
	/// 回復時
	/// </summary>
    public Action<int> RecoveryEvent { get; set; }

    protected override void Awake() {
	    base.Awake();

        this.Description.text = GM.I.GetWord("recovery_desc");

        // For example, with two party members toggles 0 and 1 get Init(0) and Init(1), and toggle
        // 2 is hidden.
        foreach(int i in Enumerable.Range(0, GlobalParameter.MaxPartyBallCount)){
            if(i < GD.M.PlayerPartyList.Count){
                this.BallToggles[i].GetComponent<RecoveryBall>().Init(i);
            }
            else{
                this.BallToggles[i].SetActive(false);
            }
        }

        this.OkButton.OnClickAsObservable().Subscribe(_ => {
            RecoveryEvent.SafeCall(this.GetRecoveryBallId());
        }).AddTo(this);
    }

    /// <summary>
    /// 回復対象君選択IDを回復君リストIDで取得する.
    /// </summary>
    /// <returns>The selected party index.</returns>
    private int GetRecoveryBallId() {
		// Reads PartyIndex from whichever RecoveryBall the CommonToggleGroup on this popup reports
		// as selected.
		return this.GetComponent<CommonToggleGroup>().GetSelectObject().GetComponent<RecoveryBall>().PartyIndex;
    }
}
