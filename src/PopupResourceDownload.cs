/*
 * Drives a download progress popup. Per-file progress tweens the slider forward, whole-download
 * progress updates the count and percentage texts and tweens the bar to full, and a tween that
 * ends at 1 resets the bar to 0 for the next file. A new tween is not started while one is still
 * playing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupResourceDownload : PopupCommon {
    [SerializeField]
    private Text ProgressFileCountText;
    [SerializeField]
    private Text ProgressPercentageText;
    [SerializeField]
    private Slider ProgressBar;

    /// <summary>
    /// ファイルダウンロードの進捗具合.
    /// </summary>
    private float PreProgress = 0;

    private const float BarTweenDuration = 0.2f;

    private Tween ProgressTween;

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init(){
        this.ProgressFileCountText.text = string.Empty;
        this.ProgressPercentageText.text = string.Empty;
    }

    /// <summary>
    /// ダウンロード中イベント.
    /// </summary>
    /// <param name="CurrentProgress">Current progress.</param>
    public void OnUnitFileDowloadProceeded(float CurrentProgress){
        // Only forward movement starts a tween, so repeated or smaller progress values are
        // ignored.
        if(this.PreProgress < CurrentProgress){
            this.StartProgressTween(CurrentProgress);
        }
    }

    /// <summary>
    /// プログレスアニメーション.
    /// </summary>
    /// <param name="EndValue">End value.</param>
    private void StartProgressTween(float EndValue){
        if(ProgressTween != null && this.ProgressTween.IsPlaying()){
            return; //再生中の場合はトゥイーン二重では行わない.
        }

        this.PreProgress = EndValue;
        this.ProgressTween = this.ProgressBar.DOValue(EndValue, BarTweenDuration).OnComplete(() => {
            // A completed tween at 1 (within 0.001) empties the bar and resets PreProgress, so the
            // next file starts from zero.
            if(EndValue.SafeEquals(1, 0.001f)){
                this.ProgressBar.value = 0;
                this.PreProgress = 0;
            }
        });
    }

	/// <summary>
	/// 全体プログレス処理処理.
	/// </summary>
	/// <param name="Current">Current.</param>
	/// <param name="Max">Max.</param>
    public void OnWholeDownloadProceeded(int Current, int Max){
        this.ProgressFileCountText.text = string.Format("{0}/{1}", Current, Max);
        // Max is cast to float so the division isn't integer division; the result rounds up, e.g.
        // 1 of 3 files gives 33.33 and is shown as 34%.
        int percentage = Mathf.CeilToInt(Current / (float)Max * 100);
        this.ProgressPercentageText.text = string.Format("{0}%", percentage);
        this.StartProgressTween(1);
        // Set after the call so that PreProgress is 1 even when the tween was skipped because
        // another one was still playing.
        this.PreProgress = 1;
    }

    public void OnFinished() {
        this.Hide(null);
    }
}
