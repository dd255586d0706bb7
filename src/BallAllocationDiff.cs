/*
 * Shows one stat's pending change as a signed count with an up or down icon, and fades out and
 * deactivates itself when the change returns to zero.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class BallAllocationDiff : BaseAnimator {
  /** アイコン */
  [SerializeField] private Image DiffStateImage;

  /** テキスト */
  [SerializeField] private Text DiffCountText;

  /**
   * 差分
   */
  public void SetDiff(int Diff) {
    // The fade plays only if the badge is showing, so an already hidden badge stays hidden without
    // an animation.
    if (Diff == 0) {
      if (gameObject.activeSelf) {
        Play("Fade_Out", () => {
          gameObject.SetActive(false);
        });
      }
      return;
    }
    gameObject.SetActive(true);

    if (0 < Diff) {
      // Positive values get an explicit plus sign, so 3 shows "+3"; negative values already carry
      // their minus from ToString.
      DiffCountText.text = string.Format("+{0}", Diff);
      DiffStateImage.sprite = GRResourceCommon.LoadSprite("Textures/Outgame/KemoP/UP_Text");
    } else if (Diff < 0) {
      DiffCountText.text = Diff.ToString();
      DiffStateImage.sprite = GRResourceCommon.LoadSprite("Textures/Outgame/KemoP/DOWN_Text");
    }
  }
}
