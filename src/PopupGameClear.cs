/*
 * Runs the stage clear popup. Start stops sound effects, plays the clear jingle with the BGM
 * lowered and one of two clear voices at random. It then gives each ball image the story image of
 * the party ball at the same index. AfterEvent advances the tutorial to the Result phase; if that
 * phase is now current, it grants tutorial gold, shows a tutorial popup that leads to gacha
 * select, and advances to GachaTop1. Otherwise it changes to the result scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupGameClear : BasePopup
{
    [SerializeField]
    private List<Image> BallImageList;

    protected override void Start()
    {
        base.Start();

        SingletonMonoBehaviour<GRAudioManager>.Instance.StopSE();
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySEWithSmallBGM(ResourcesData.SeStageClear);
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlayRandomSe(new List<string>()
        {
            ResourcesData.VoiceStageClear1,
            ResourcesData.VoiceStageClear2
        });

        AudioClip se = GRResourceCommon.Load<AudioClip>("Sounds/Se/" + ResourcesData.SeStageClear);

        List<PlayerBallEntity> ballEntityList = SVC.Party.GetPlayerBallListFromParty();
        // The loop is bounded by the image count, so the party list needs at least as many balls
        // as there are images.
        for (int i = 0; i < this.BallImageList.Count; i++)
        {
            var ballIconPath = ballEntityList[i].GetBallEntity().StoryImage;
            // Instantiate assigns a copy of the loaded sprite rather than the loaded asset itself.
            this.BallImageList[i].sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + ballIconPath, false));
        }

        AfterEvent = () =>
        {
            SVC.Tutorial.ProceedTutorial(MainTutorialPhase.Result);

            // Checked right after ProceedTutorial, so this branch runs only when that call left
            // the phase at Result.
            if (SVC.Tutorial.MainPhase == MainTutorialPhase.Result)
            {
                // 初プレイなのでGOLD進呈
                SVC.Item.AddItem(ItemKey.Gold, (int)GM.I.GetParam("tutorial_get_gold_count"), PresentOrigin.Tutorial);

                SVC.Tutorial.ShowTutorialPopup(() => SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.SelectGacha), null);
                SVC.Tutorial.ProceedTutorial(MainTutorialPhase.GachaTop1);
            }
            else
            {
                SingletonMonoBehaviour<GRSceneManager>.Instance.ChangeScene(GRSceneManager.MainScene.Result);
            }
        };
    }
}
