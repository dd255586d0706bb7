/*
 * Rank row that, instead of blinking, animates the newly reached rank icon with an instantiated
 * prefab.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RankAnimatorElement : RankElement {
    [SerializeField]
    List<Transform> IconAnimWrapList;
    [SerializeField]
    bool IsSmall;
    [SerializeField]
    bool IsLoop;

    public void SetBlinkAnimator(int BeforeRank, int AfterRank) {
        foreach (var p in RankList.Select((Content, Index) => new { Content, Index })) {
            // Icons below the new rank stay on, while the top one is left off and animated in its
            // wrapper instead. With AfterRank 4, indices 0 to 2 are on and index 3 animates; with
            // AfterRank 0, nothing is on or animated.
            p.Content.SetActive(p.Index < AfterRank - 1);
            if (p.Index == AfterRank - 1) {
                StartAnimation(p.Index);
            }
        }
    }

    void StartAnimation(int Index) {
        string Path;
        if (IsSmall) {
            Path = "Prefabs/Scene/UI/00_Component/Popup/PopupLimitBreak/IconSingle_Small";
        } else {
            Path = "Prefabs/Scene/UI/00_Component/Popup/PopupLimitBreak/IconSingle";
        }
        // IconAnimWrapList needs an entry at every index that can be animated.
        var anim = Instantiate(GRResourceCommon.LoadPrefab(Path, false), IconAnimWrapList[Index]).GetComponent<BaseAnimator>();
        // With IsLoop, the single play is followed by the loop clip; otherwise the icon stops
        // after one play.
        anim.Play("IconSingle", () => {
            if (IsLoop) {
                anim.Play("IconSingleLoop", null);
            }
        });
    }
}
