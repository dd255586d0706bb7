/*
 * Result-screen entry for one ball's experience gain. It shows the ball's thumb, level and rarity,
 * and plays a level-up effect whenever the model's level changes. Exp and next-needed texts are
 * routed to this element's labels through the overrides.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class ResultBallLevelUpElement : AbstractLevelUpElement {
    [SerializeField]
    Text ExpText;
    [SerializeField]
    protected Text NextNeedText;
    [SerializeField]
    protected GameObject LevelUpObject;
    [SerializeField]
    BallLevel Level;
    [SerializeField]
    protected RankElement Star;
    [SerializeField]
    protected Animator LevelUpAnimator;

    CommonBallThumb Thumb;

    public void Init(PlayerBallEntity Entity) {
        base.Init();
        LevelUpObject.SetActive(false);
        Thumb = GetComponentInChildren<CommonBallThumb>();
        Thumb.Init(Entity);
        Thumb.SetVisiblePlayerInfo(false);
        Level.Init(Entity, false);
        Star.SetRank(Entity.GetBallEntity().Rare);
        ((BallLevelUpModel)Model).Init(Entity.Id);
        Bind();
    }

    protected override void Bind() {
        base.Bind();
        // Skip(1) drops the first emitted level, so the effect plays only for levels after it.
        // Each later level updates the level display, shows the level-up object, and plays its
        // animation and sound.
        Model.ReactiveLevel.Skip(1).Subscribe(level => {
            Level.SetLevel(level);
            LevelUpObject.SetActive(true);
            LevelUpAnimator.Play("LevelUp");
            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeLevelUp);
        });
    }
    protected override void ExpTextUpdate(string Text) {
        ExpText.text = Text;
    }

    protected override void NextNeedTextUpdate(string Text) {
        NextNeedText.text = Text;
    }
}
