/*
 * Ties one list to one area tab: once Init subscribes to the toggle, each tab change either clears
 * and hides this list or rebuilds and shows it, and each finished scroll stores the vertical
 * position in GM.I.AreaScrollPosY.
 */
using UniRx;

/// <summary>
/// エリア解放の共通スクロールRect.
/// </summary>
public abstract class AbstractAreaScrollRect : BaseScrollRect {

    /// <summary>
    /// 担当タブ種別.
    /// </summary>
    protected AreaTabToggle.TabType ChargeType;

	/// <summary>
	/// タブリスナーセット.
	/// </summary>
	/// <param name="TabToggle">Tab toggle.</param>
	public virtual void Init(AreaTabToggle TabToggle){
        // SkipLatestValueOnSubscribe drops the value current at subscription time, so no cells are
        // built until the tab actually changes.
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
	protected virtual void OnChangeTab(AreaTabToggle.TabType Changed){
        if(Changed != this.ChargeType){ this.RemoveAll(); this.gameObject.SetActive(false); return; }

        this.GenerateCell();
        this.gameObject.SetActive(true);
	}

	protected abstract void GenerateCell();

    protected void ReLoad(){
        // ReLoad does nothing while the list is hidden; otherwise it clears first so the rebuilt
        // cells do not stack on the old ones.
        if(this.gameObject.activeSelf == false){ return; }
        this.RemoveAll();
        this.GenerateCell();
    }
}
