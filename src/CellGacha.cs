/*
 * One gacha entry: a banner carousel with a draw button, a detail button and an optional count
 * badge. Init wires the draw button to the gacha popup and loads the banner art by gacha kind. It
 * sizes the carousel to one main page plus one page per pickup character. Update advances the page
 * on a timer, the PageControl subscription restarts that timer on page changes, and UpdateTable
 * fills the page children with CellGachaBanner art. Announcement mode shows only the first page,
 * with no buttons.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ：ガチャ一覧セル
/// </summary>
public class CellGacha : MonoBehaviour, ITable
{
	[SerializeField] private CommonButton BtnGacha;
	[SerializeField] GachaService.GachaType GachaType;

    [SerializeField] public GachaBannerScrollRect PageScrollView;
    [SerializeField] public InfiniteScroll Viewport;

    [SerializeField] RectTransform PageContent;
    [SerializeField] PageControl PageControl;
    [SerializeField] GameObject Pager;
	[SerializeField] GameObject Badge;
	[SerializeField] Text BadgeText;
	[SerializeField] float BannerChangeTime = 5.0f;
    [SerializeField] Animator ButtonAnimator;
	[SerializeField] CommonButton DetailBtn;
	[SerializeField] GameObject TwinkleGroup;
	[SerializeField] Image BannerBgImage;
	[SerializeField] Image BannerBtnImage;
	[SerializeField] Image BannerBtnTextImage;
    #region 非公開メンバ変数
    int PageIndex;
    GachaEntity Entity;
    /// <summary>
    /// Seconds since the last page change; Update compares it with BannerChangeTime.
    /// </summary>
    float TimeElapsed = 0.0f;
    /// <summary>
    /// The number of carousel pages; a value of 1 or less stops the auto-advance in Update.
    /// </summary>
    int PageCount;
    #endregion //非公開メンバ変数

    #region 公開メソッド

	public void Init(GachaEntity Entity, int Index, GachaCountDTO dto)
	{
		if (Badge != null)
		{
			// A zero or negative count hides the badge, and a missing Badge skips this block
			// entirely.
			if (dto.GachaCount <= 0)
				Badge.SetActive(false);
			else
			{
				Badge.SetActive(true);
				BadgeText.text = dto.GachaCount.ToString();
			}
		}
		Init(Entity, Index);
	}

    public void Init(GachaEntity Entity, int Index, bool IsPopupAnnounce = false)
    {
        this.Entity = Entity;

		// The lambda captures this Entity, so a later Init replaces the handler with one for the
		// new gacha.
		BtnGacha.Event = () =>
		{
			SelectGachaPresenter.ShowGachaPopup(GachaType, Entity);
		};

		//チュートリアル前半用の処理
		if (SVC.Tutorial.MainPhase == MainTutorialPhase.GachaTop1) {
			//現在のページがmetadataで指定された値かどうか
			if (Entity.GachaId ==  (int)GM.I.GetParam("tutorial_gacha_id")) {
				//相手が見切れないようにするため、ボタンを押した判定にする
				BtnGacha.Event();
			}
		}

        string bgImagePath, bannerBtnPath, bannerBtnTextPath;
        int bannerNo;
        // Banner art is swapped only when all three images are assigned. Premiere and Ticket ids
        // are padded to four digits and the others to three, so BannerId 7 gives 0007 or 007.
        if(BannerBgImage != null && BannerBtnImage != null && BannerBtnTextImage != null)
		{
            bgImagePath = bannerBtnPath = bannerBtnTextPath = string.Empty;
            if (Entity.Type == GachaKey.Premiere)
            {
                bannerNo = Entity.BannerId;
                string bannerNoString = string.Format("{0:D4}", bannerNo); //4桁数字で0埋め
                bgImagePath = ResourcesData.BannerGachaPath + GachaType + "/bn_top_gacha_premiere_bg_" + bannerNoString;
                bannerBtnPath = ResourcesData.GachaButtonPath + GachaType + "/btn_top_gacha_premiere_" + bannerNoString;
                bannerBtnTextPath = ResourcesData.GachaButtonPath + GachaType + "/btn_text_gacha_premiere_" + bannerNoString;
            }
            else if (Entity.Type == GachaKey.Ticket)
            {
                bannerNo = Entity.BannerId;
                string bannerNoString = string.Format("{0:D4}", bannerNo); //4桁数字で0埋め
                bgImagePath = ResourcesData.BannerGachaPath + GachaType + "/bn_top_gacha_ticket_" + bannerNoString;
                bannerBtnPath = ResourcesData.GachaButtonPath + GachaType + "/btn_top_gacha_ticket_" + bannerNoString;
                bannerBtnTextPath = ResourcesData.GachaButtonPath + GachaType + "/btn_text_gacha_ticket_" + bannerNoString;
            }
            else 
            {
                bannerNo = Entity.BannerId;
                string bannerNoString = string.Format("{0:D3}", bannerNo); //3桁数字で0埋め
                bgImagePath = ResourcesData.BannerGachaPath + GachaType + "/bn_top_gacha_normal_" + bannerNoString;
                bannerBtnPath = ResourcesData.GachaButtonPath + GachaType + "/btn_top_gacha_normal_" + bannerNoString;
                bannerBtnTextPath = ResourcesData.GachaButtonPath + GachaType + "/btn_text_gacha_normal_" + bannerNoString;
            }

            BannerBgImage.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(bgImagePath));
            BannerBtnImage.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(bannerBtnPath));
            BannerBtnTextImage.sprite = GameObject.Instantiate(GRResourceCommon.LoadSprite(bannerBtnTextPath));
        }

        if (!PageContent || !PageControl) { return; }

        var PickupList = SVC.Gacha.GetGachaTargetCharaIdList(Entity.GachaId);
        // The extra page is the main banner ahead of the pickup pages, so two pickups give a
        // PageCount of 3.
        PageCount = (PickupList.Count + 1);
        if (IsPopupAnnounce)
        {
            //予告用の表示には「ガチャを引く」ボタン、ダイヤロゴ、ガチャ対象キャラクター確認ボタンはいらないので非表示にする。
            this.BtnGacha.gameObject.SetActive(false);
            this.DetailBtn.gameObject.SetActive(false);

            TwinkleGroup.gameObject.SetActive(false);
            // Forcing a single page hides the pager and stops both scrolling and the auto-advance.
            PageCount = 1;
            UpdatePageControl(PageCount);
            Viewport.Init(PageCount);
            UpdateTable();
		} else {
            Viewport.Init(PageCount);
            UpdatePageControl(PageCount);



            this.PageControl.Init(PageCount);
            // Skip(1) drops the first emitted value and DistinctUntilChanged drops repeats, so
            // only actual page changes reset the timer.
            this.PageControl.CurrentPage.Skip(1).DistinctUntilChanged()
                .Subscribe(page => {
                    PageIndex = page;
                    TimeElapsed = 0.0f;
                })
                .AddTo(this);

            // Here UpdateTable runs one frame later, whereas the announcement branch calls it at
            // once.
            Observable.NextFrame().Subscribe((_) =>
            {
                UpdateTable();
            });

            // Even and odd indexes play different twinkle animations, so neighbouring cells
            // differ.
            if (Index % 2 == 0)
            {
                ButtonAnimator.Play("Twinkle_Animation");
            }
            else
            {
                ButtonAnimator.Play("Twinkle_Animation2");
            }
        }
    }

    private void Update()
    {
        // With one page or none there is nothing to rotate.
        if (PageCount <= 1) { return; }

        TimeElapsed += Time.deltaTime;
        if (TimeElapsed >= BannerChangeTime)
        {
            // The timer is reset before NextPage, so each page stays up for BannerChangeTime
            // seconds.
            TimeElapsed = 0.0f;
            this.PageControl.NextPage(Direction.Right);
        }
    }

    public void UpdateTable()
    {
        if (!PageContent || !PageControl) { return; }

		// The first child of PageContent is skipped, and the following children get banner numbers
		// 1, 2, 3 in order. With two pickups, the second child shows the main banner and the third
		// and fourth show pickups 0 and 1. The loop stops after the fourth child because index has
		// reached PickupList.Count.
		var index = -1;
		var PickupList = SVC.Gacha.GetGachaTargetCharaIdList(Entity.GachaId);
		foreach (Transform item in PageContent.transform)
		{
			if (index <= -1)
			{
				index++;
				continue;
			}

			if (index == 0)
			{
				item.GetComponent<CellGachaBanner>().Init(Entity.Type, Entity.BannerId, index + 1);
			}
			else
			{
				item.GetComponent<CellGachaBanner>().Init(Entity.Type, Entity.BannerId, index + 1, PickupList[index - 1]);
			}
			if (index++ >= PickupList.Count)
				break;
		}
    }


    void UpdatePageControl(int pageCount) {
        // GetComponentInChildren<Transform> returns Pager's own transform, so the loop walks
        // Pager's direct children.
        Transform off = Pager.GetComponentInChildren<Transform>();
        int rateCount = 0; 
        int contentCount = 0; 
        foreach (Transform the_off in off)
        {
            // Children past pageCount are hidden when their name is "off" plus their position;
            // with pageCount 3, off4 and off5 are hidden.
            if(++rateCount> pageCount)
            {
               string text = "off"+rateCount.ToString();
               if (the_off.name == text) {
                   the_off.gameObject.SetActive(false);
                   contentCount++;
               }
            }
        }
        RectTransform SetRectTransform = Pager.GetComponent<RectTransform>();
        // Each hidden dot moves the pager 12.5 units right, so two hidden dots give 25.
        SetRectTransform.localPosition += new Vector3(contentCount * 12.5f,0,0); 
        // A single page also hides the pager and locks the banner scroll in both directions.
        if(pageCount <= 1){
            Pager.gameObject.SetActive(false);
            PageScrollView.vertical = false;
            PageScrollView.horizontal = false;
        }
    }

    public void UpdateParentScrollRect(ScrollRect parentScroll)
    {
        // Without a PageScrollView the call does nothing.
        if (this.PageScrollView != null)
        {
            this.PageScrollView.UpdateParentScrollRect(parentScroll);
        }
    }
    #endregion //公開メソッド
}
