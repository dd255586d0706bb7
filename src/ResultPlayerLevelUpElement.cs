/*
 * Shows the player's rank and experience on a result screen. Init reads rank and exp from
 * GD.M.PlayerEntity, shows the rank, seeds Model and calls Bind. Bind reacts to each later level
 * change by updating the text, playing the RankPoint animation and playing two sounds.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TMPro;

public class ResultPlayerLevelUpElement : AbstractLevelUpElement
{

    [SerializeField]
    private TextMeshProUGUI RankText;

    [SerializeField]
    private TextMeshProUGUI ExpText;

    [SerializeField]
    private Text NextNeedText;

    [SerializeField]
    protected Animator RankUpAnimator;

    public override void Init(){
        base.Init();

        // PlayerEntityのメモリサーバー版を見に行く
        int rank = GD.M.PlayerEntity.Value.Rank;
        int exp = GD.M.PlayerEntity.Value.Exp;

        RankText.text = rank.ToString();
        Model.Init(rank, exp);
        
        Bind();
    }

    // モデルのデータが更新された時に動的に反応する処理。現状game_levelのみ
    protected override void Bind(){
        base.Bind();
        // A UniRx ReactiveProperty sends its current value on subscribe. Skip(1) drops that value,
        // so the effects only run on a real level change after Init.
        Model.ReactiveLevel.Skip(1).Subscribe(level => {
            RankText.text = level.ToString();
            // Animationが動くので見た目上レベルアップしているように見える
            RankUpAnimator.Play("RankPoint");
            
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeRankUp);
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceRankup);
        });
    }

    /// <summary>
    /// Text hooks called by the base class. This class only chooses which label receives the text.
    /// </summary>
    protected override void ExpTextUpdate(string Text) {
        ExpText.text = Text;
    }

    protected override void NextNeedTextUpdate(string Text) {
        NextNeedText.text = Text;
    }
}
