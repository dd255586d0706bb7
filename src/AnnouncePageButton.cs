/*
 * A numbered page button for an announcement pager. Taps are forwarded to the shared
 * AnnouncePageButtonView, passing this button's inspector-set Index, and SetNumber redraws the
 * label and the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;

public class AnnouncePageButton : CommonButton
{
  [SerializeField] private Image OnImage = default;
  [SerializeField] private Image OffImage = default;
  [SerializeField] private TextMeshProUGUI ButtonText = default;
  [SerializeField] private int Index = 0;
  [SerializeField] private AnnouncePageButtonView AnnouncePageButtonView = default;
  private System.Action OnTapButton = null;
  
  public void OnTappedRewind()
  {
    AnnouncePageButtonView.OnTappedRewindButton();
  }

  public void OnTappedForward()
  {
    AnnouncePageButtonView.OnTappedForwardButton();
  }

  public void OnTap()
  {
    AnnouncePageButtonView.OnTappedPageButton(Index);
  }

  /// <summary>
  /// Exactly one of the two images is shown: OnImage when IsCurrent is true, OffImage otherwise.
  /// </summary>
  public void SetNumber(int Number, bool IsCurrent)
  {
    ButtonText.text = Number.ToString();
    OnImage.gameObject.SetActive(IsCurrent);
    OffImage.gameObject.SetActive(!IsCurrent);
  }
}
