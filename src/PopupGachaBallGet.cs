/*
 * Reveals gacha results one ball at a time once the popup starts. ShowGachaBall first builds a
 * grid of positions, three per row, 196 units apart across and 190 down, with a short last row
 * centered. It then waits before instantiating the thumbnail for each ball in
 * SVC.Gacha.ChosenBallList at its position. NEW badges appear only after every ball is placed, and
 * the result button prefab is then added at the center and shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGachaBallGet : BasePopup
{
    private int WidthMax = 3;

    private float StartXPos = -196f;

    private float ShowBallTime = 0.1f;

    protected override void Start()
    {
        base.Start();

        StartCoroutine(ShowGachaBall(ShowBallTime));
    }

    /// <summary>
    /// ガチャの結果を順番に表示する
    /// </summary>
    private IEnumerator ShowGachaBall(float WaitTime)
    {
        var ballCountMax = SVC.Gacha.ChosenBallList.Count;
        var positionList = new List<Vector3>();

        // 3つずつ表示
        var startYPos = ((ballCountMax % WidthMax != 0) ? (ballCountMax / WidthMax) : (ballCountMax / WidthMax) - 1) * 95f;
        for (var loopCount = 0; loopCount * WidthMax < ballCountMax; ++loopCount)
        {
            var count2 = ballCountMax - loopCount * WidthMax;

            var widthOffset = 0f;
            // 余りがある場合、下段を中央寄せでそろえる
            if (count2 < WidthMax)
            {
                // Example: one ball left gives an offset of 196, putting it at x 0; two left give
                // 98, putting them at -98 and 98.
                widthOffset = 98f * (WidthMax - count2);
            }

            // Every row adds three positions, even a partial one; index only advances per ball, so
            // the extra positions go unused.
            for (var widhtLoopCount = 0; widhtLoopCount < WidthMax; ++widhtLoopCount)
            {
                var position = new Vector3(StartXPos + (196 * widhtLoopCount) + widthOffset, startYPos - 190 * loopCount, 0);
                positionList.Add(position);
            }
        }

        var index = 0;

        // ボールサムネイル設定処理共通化
        var ballThumbList = new List<CommonBallThumbGacha>();
        foreach (PlayerBallEntity playerBall in SVC.Gacha.ChosenBallList)
        {
            var position = positionList[index++];

            // The wait comes before each ball, so even the first one appears after WaitTime.
            yield return new WaitForSeconds(WaitTime);

            var ballThumbPrefab = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Thumb/CommonBallThumbGacha", false));
            CommonBallThumbGacha ballThumb = ballThumbPrefab.GetComponentInChildren<CommonBallThumbGacha>();
            ballThumb.Init(playerBall);
            ballThumbPrefab.transform.SetParent(transform);
            ballThumbPrefab.transform.localScale                  = new Vector3(1f, 1f, 1f);
            ballThumbPrefab.GetComponent<RectTransform>().anchoredPosition3D = position;
            ballThumbList.Add(ballThumb);
        }

        //ガチャ結果表示完了後、NEWバッジを表示する
        foreach (var ballThumb in ballThumbList)
        {
            ballThumb.ShowNewBadge();
        }

        // ボタン表示処理
        var btnPrefab = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/00_Component/Popup/PopupGacha/PopupBtn", false));

        var btn = btnPrefab.GetComponentInChildren<PopupGachaResultBtn>();

        btnPrefab.transform.SetParent(transform);
        btnPrefab.transform.localScale                  = new Vector3(1f, 1f, 1f);
        btnPrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

        btn.Show();
    }
}
