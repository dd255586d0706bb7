/*
 * Shows a row of numbered page buttons for a longer range of pages, keeping a sliding window
 * (PageOffeset) so the current page stays among the visible buttons. SetPageButtonInfo must run
 * first. It resets to page 0, activates at most MaxPageNum of the serialized buttons and stores
 * the change callback. The tap, rewind and forward handlers each move CurrentPageIndex and the
 * window, redraw the buttons and the counter, then invoke that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

public class AnnouncePageButtonView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI UnderBarCount;

	[SerializeField]
	private List<Button> PageButtonList;
	
	private List<Button> EnabledPageButtonList = new List<Button>();

	private int MaxPageNum;

	private int PageOffeset;

	private Action OnChangePage;

	public int CurrentPageIndex { get; set; }

	public void SetPageButtonInfo(int MaxPageNum, Action OnChangePage)
	{
		PageOffeset = 0;
		CurrentPageIndex = 0;
		// A page count of zero is treated as one page, so one button stays visible and the counter
		// reads "1/1".
		if (MaxPageNum == 0)
		{
			MaxPageNum = 1;
		}
		this.MaxPageNum = MaxPageNum;
		EnabledPageButtonList.Clear();
		foreach (var button in PageButtonList)
		{
			if (EnabledPageButtonList.Count < MaxPageNum)
			{
				EnabledPageButtonList.Add(button);
				button.gameObject.SetActive(true);
			}
			else
			{
				button.gameObject.SetActive(false);
			}
		}
		this.OnChangePage = OnChangePage;
		UpdatePageButtonListView();
	}

	public void OnTappedPageButton(int ButtonIndex)
	{
		// ButtonIndex is one-based: with offset 2, tapping button 1 selects page index 2.
		CurrentPageIndex = PageOffeset + ButtonIndex - 1;
		UpdatePageButtonListView();
		GRUtil.SafeCall(OnChangePage);
	}

	public void OnTappedRewindButton()
	{
		if (CurrentPageIndex > 0)
		{
			CurrentPageIndex -= 1;
			if (CurrentPageIndex < PageOffeset)
			{
				PageOffeset -= 1;
				if (PageOffeset < 0)
				{
					PageOffeset = 0;
				}
			}
			UpdatePageButtonListView();
			GRUtil.SafeCall(OnChangePage);
		}
	}

	public void OnTappedForwardButton()
	{
		if (CurrentPageIndex < MaxPageNum - 1)
		{
			CurrentPageIndex += 1;
			// The window only slides once the new page passes the last visible button. For
			// example, with 3 buttons and offset 0, moving to page 3 sets offset 1.
			if (PageOffeset + EnabledPageButtonList.Count <= CurrentPageIndex)
			{
				PageOffeset = CurrentPageIndex - EnabledPageButtonList.Count + 1;
			}
			UpdatePageButtonListView();
			GRUtil.SafeCall(OnChangePage);
		}
	}

	private void UpdatePageButtonListView()
	{
		for (int i = 0; i < EnabledPageButtonList.Count; ++i)
		{
			var buttonEntity = EnabledPageButtonList[i].GetComponent<AnnouncePageButton>();
			int pageIndex = PageOffeset + i;
			// Labels are one-based page numbers, and only the button showing CurrentPageIndex gets
			// the selected flag.
			buttonEntity.SetNumber(pageIndex + 1, pageIndex == CurrentPageIndex);
		}
		UnderBarCount.text = CurrentPageIndex + 1 + "/" + MaxPageNum.ToString();
	}
}
