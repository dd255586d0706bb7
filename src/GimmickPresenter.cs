/*
 * Sets up a gimmick from its master id. Init loads the gimmick record and splits its
 * comma-separated effect ids. For each id, it creates the matching skill component through
 * GimmickSkillFactory and records the effect, then adds the shared deletable skill. It sets the
 * collider's trigger mode from the record. In editor builds, test or maker mode adds a tinted
 * sprite so that invisible gimmicks can be seen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ギミックを管理するクラス
/// 押し下げギミック、針、お宝など。
/// こいつの管理対象にしたい
/// 禁止禁止魔ボール >> 
/// </summary>
[SelectionBase] //当たり判定を調べると親オブジェクトが選択される
public class GimmickPresenter : MonoBehaviour {
    //フィールド
    /// <summary>
    /// マスタで使われるギミックのID
    /// </summary>
    public int MasterId;
    /// <summary>
    /// 管理しているギミックマスタのレコード
    /// </summary>
    public GimmickEntity GimmickEntity;
    /// <summary>
    /// ギミックが持つスキルリスト
    /// </summary>
    public List<GimmickEffectEntity> GimmickEffectList = new List<GimmickEffectEntity>();

    //メソッド
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int GimmickId) {
        this.MasterId = GimmickId;
        this.GimmickEntity = SVC.Entity.GetGimmickEntity(GimmickId);
        //効果の数だけ
        var lEffectArray = this.GimmickEntity.EffectId.Split(',');
        foreach(var lEffectId in lEffectArray) {
            var lEffect = SVC.Entity.GetGimmickEffectEntity(int.Parse(lEffectId));
            GimmickSkillFactory.CreateSkill(lEffect, gameObject);
            GimmickEffectList.Add(lEffect);
        }
        //共通処理でスキルを追加
        gameObject.AddComponent<SkillGimmickDeletable>().Init(this.GimmickEntity.GimmickId);
        var collider = GetComponent<Collider2D>();
        if(collider != null) {
            // Gimmicks marked IsThrough become triggers, so balls pass through them instead of
            // bouncing off; this step is skipped if there is no Collider2D.
            collider.isTrigger = this.GimmickEntity.IsThrough;
        }

        //テスト時のインビジブルのみ見えるデバッグ有効化
        ShowInvisibleDebug();
    }
    //テスト時のインビジブルのみ見えるデバッグ
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void ShowInvisibleDebug() {
        // Because of the Conditional attribute, calls to this method are removed from builds
        // without UNITY_EDITOR. It acts only when the parent object is named "Invisible(Clone)"
        // and maker or test mode is on.
        if (this.transform.parent.name != "Invisible(Clone)") return;
        if (GM.I.MakerData.IsMakerMode || GM.I.MakerData.IsTestMode) {
            this.gameObject.AddComponent<SpriteRenderer>().sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/Outgame/PowerUp/Bg_Empty", false));
            this.gameObject.GetComponent<SpriteRenderer>().color = GRUtil.GetColorFromCode("#FFFFFF7B");
        }
    }
}
