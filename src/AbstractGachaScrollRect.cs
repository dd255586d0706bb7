/*
 * Gacha-tab counterpart of the area list: Init subscribes to the gacha toggle, a change to another
 * tab destroys every child of content and hides the list, and a change to ChargeType shows it
 * before generating cells. The scroll position is written to the same GM.I.AreaScrollPosY field
 * that the area lists use.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// ガチャの共通スクロールRect.
/// </summary>
public abstract class AbstractGachaScrollRect : BaseScrollRect {

    /// <summary>
    /// 担当タブ種別.
    /// </summary>
    protected GachaTabToggle.TabType ChargeType;

	/// <summary>
	/// タブリスナーセット.
	/// </summary>
	/// <param name="TabToggle">Tab toggle.</param>
	public virtual void Init(GachaTabToggle TabToggle){
        TabToggle.Status.SkipLatestValueOnSubscribe().Subscribe(changedType => {
            this.OnChangeTab(changedType);
        });
	}

    /// <summary>
    /// 現在のスクロール位置を記憶する.
    /// </summary>
    protected override void OnEndScroll() {
        base.OnEndScroll();
        GM.I.AreaScrollPosY = this.verticalNormalizedPosition;
    }

	/// <summary>
	/// タブ切り替え時処理.
	/// </summary>
	/// <param name="Changed">Changed.</param>
	protected virtual void OnChangeTab(GachaTabToggle.TabType Changed){
        if(Changed != this.ChargeType){ this.RemoveAll(); this.gameObject.SetActive(false); return; }

        this.gameObject.SetActive(true);
        this.GenerateCell();
	}

	protected abstract void GenerateCell();

    public void ReLoad(){
        // Unlike the area version, ReLoad does not clear first, so any clearing before a rebuild
        // is left to GenerateCell.
        if(this.gameObject.activeSelf == false){ return; }
        this.GenerateCell();
    }

    public override void RemoveAll(){
        foreach(Transform child in this.content.transform){
            Destroy(child.gameObject);
        }
    }
}
