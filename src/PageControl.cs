/*
 * Tracks which page of a horizontally paged scroll view is showing and lights that page's dot.
 * Init stores the page count and recomputes the page each time the scroll ends. JumpPage and
 * NextPage move the content by screen widths with DOTween and recompute when the move completes.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using DG.Tweening;

public class PageControl : MonoBehaviour
{
    [SerializeField]
    private FixedScrollRect PageView;

    [SerializeField]
    private List<UnityEngine.UI.Image> Dots;

    [SerializeField]
    private float ScrollSpeed;

    private int MaxPage;

    [SerializeField]
    private ReactiveProperty<int> _CurrentPage = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> CurrentPage
    {
        get { return _CurrentPage; }
        set { _CurrentPage = value; }
    }

    private readonly float WinWidth = GlobalParameter.ScreenSize.x;

    public void Init( int MaxPage )
    {
        this.MaxPage = MaxPage;
        UpdatePage();
        PageView.EndEvent = UpdatePage;
    }

    public void JumpPage( int Page )
    {
        float Right = -WinWidth * Page;
        PageView.content.transform.DOLocalMoveX( Right , 0f ).OnComplete( UpdatePage );
    }

    public void NextPage( Direction Direction )
    {
        float Right = Direction == Direction.Right ? -WinWidth : WinWidth;
        PageView.content.transform.DOLocalMoveX( Right , ScrollSpeed ).SetRelative().SetEase( Ease.OutExpo ).OnComplete( UpdatePage );
    }

    private void UpdatePage()
    {
        float Pos = PageView.AnchoredPosition;
        // Positions are nudged 10 further from zero, and values within 100 of zero snap to 0, so
        // truncation tolerates small shortfalls. Example with width 750 and 3 pages: -1499 becomes
        // -1509, (750+1509)/750 truncates to 3, 3 % 3 is 0, adding 3 gives 3, and subtracting 1
        // gives page 2.
        Pos += Pos > 0 ? 10 : -10;
        Pos = Pos > -100 && Pos < 100 ? 0 : Pos;

        int Page = (int)( ( WinWidth - Pos) / WinWidth );
        Page = Page % MaxPage;
        if( Page <= 0 )
        {
            Page += MaxPage;
        }
        Page--;

        CurrentPage.Value = Page;

        for( int i = 0; i < MaxPage; i++ )
        {
            Dots[i].enabled = Page == i;
        }
    }
}
