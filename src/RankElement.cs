/*
 * Shows a rank as a row of objects, switching on the first Rank entries of RankList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class RankElement : MonoBehaviour {
    [SerializeField]
    protected List<GameObject> RankList = new List<GameObject>();

    public void Hide() {
        SetRank(0);
    }

    public void SetRank(int Rank) {
        foreach (var p in RankList.Select((Content, Index) => new { Content, Index })) {
            // SetRank(3) turns on indices 0, 1 and 2; Hide passes 0 to turn them all off.
            p.Content.SetActive(p.Index < Rank);
        }
    }

    public void SetBlink(int BeforeRank, int AfterRank) {
        foreach (var p in RankList.Select((Content, Index) => new { Content, Index })) {
            // Only the newly gained entries are shown: SetBlink(2, 4) shows indices 2 and 3 and
            // makes 3 blink. Each entry needs a BlinkCanvasGroup.
            p.Content.SetActive(p.Index >= BeforeRank && p.Index < AfterRank);
            p.Content.GetComponent<BlinkCanvasGroup>().SetBlink(p.Index == AfterRank - 1);
        }
    }

    void GetRankComponents() {
        RankList.Clear();
        // Collects all descendant objects, not just direct children, and skips any whose name
        // matches this object's name.
        RankList = GetComponentsInChildren<Transform>()
                 .Select(t => t.gameObject)
                 .Where(g => g.name != this.gameObject.name)
                 .ToList();
    }
}
