/*
 * Power-up popup that enhances a ball with consumed balls, items and coins. Init checks the coin
 * cost and wires an enhance action. That action either runs the power-up directly or first offers
 * a rewarded video that forces a great success. The power-up saves the new stats, consumes the
 * materials and plays an animation and a cut-in. It then reloads, or shows a level-up popup when
 * the level or skill level rose.
 */
using UnityEngine;

using UniRx;
public class PopupPowerUp : BasePopupEnhance
{
    [SerializeField]
    private GameObject SuccessCutin;
    [SerializeField]
    private GameObject GreatSuccessCutin;
    [SerializeField]
    private GameObject PowerSuccessIcon;

    public void Init(PlayerBallEntity BeforeEntity, PlayerBallEntity AfterEntity, TableNumberModel NumberModel, float BallSkillUpRate, float ItemSkillUpRate, int NewExp, System.Action ReloadEvent)
    {
        base.Init(BeforeEntity, AfterEntity, NumberModel);

        BallProfile.SetSkillUpRate(BallSkillUpRate, ItemSkillUpRate);

        var needCoin = SVC.Ball.GetPowerNeedCoin(NumberModel);
        var coinCount = SVC.Item.GetItemCount(ItemKey.Coin);
        // With too few coins the OK action is disabled and given a not-enough-coins message, but
        // the cost text is still shown.
        var coinIsEnough = needCoin <= coinCount;
        if (!coinIsEnough)
        {
            DisableOk("コインが足りません");
        }

        NeedCoinText.text = needCoin.ToString();
        
        // The guaranteed-great-success icon appears only when the great success percent is exactly
        // 100.
        PowerSuccessIcon.SetActive(SVC.Enhance.GetGreatSuccessPercent() == 100);

        ThirdButton.OnClickAsObservable().Subscribe(_ =>
        {
            Hide();
        });

        // This flag is captured by the closures below. The video-ad path sets it to true before
        // running the power-up, which makes that run a great success.
        var forceGreatSuccess = false;
        SetEnhanceEvent(() =>
        {
            // Steps run in this order: apply the stat changes to AfterEntity, save them under the
            // original ball's id, delete the material balls, consume the items and coins, and only
            // then play the animation.
            System.Action powerUpAction = () =>
            {
                SVC.Ana.IncreaseAnalyticsCount(AnalyticsService.CountType.Enhance, 1);
                var skillUpCount = GetSkillLevelUpLottery(BallSkillUpRate);

                var isGreatSuccess = forceGreatSuccess || SVC.Enhance.IsGreatSuccess();

                if (isGreatSuccess)
                {
                    AfterEntity = SVC.Enhance.GetGreatSuccessBall(AfterEntity, NewExp);
                }

                // At or above max level, exp is set to the total needed for the current level.
                if (AfterEntity.Level >= SVC.Ball.GetMaxLevel(AfterEntity))
                {
                    AfterEntity.Exp = SVC.Ball.GetSumNeedExp(AfterEntity.Level, AfterEntity);
                }

                // The skill-up from the lottery is capped. For example, with a cap of 10, skill
                // level 10 plus 1 stays at 10.
                AfterEntity.SkillLevel += skillUpCount;
                if (AfterEntity.SkillLevel > GlobalParameter.MaxSkillLevel)
                {
                    AfterEntity.SkillLevel = GlobalParameter.MaxSkillLevel;
                }

                SVC.Ball.UpdateParam(AfterEntity, BeforeEntity.Id);
                SVC.Ball.DeleteBalls(GetBallList());
                SVC.Item.ConsumeItems(GetItemList(), ConsumeOrigin.PowerUp);
                SVC.Item.Consume(ItemKey.Coin, needCoin, ConsumeOrigin.PowerUp);

                PowerUpAnimator.Play("FriendsPowerUp",

                    AfterCB: () =>
                    {
                        // All three buttons are disabled once the animation ends, so a second
                        // enhance cannot start while the cut-in plays.
                        OkButton.GetComponent<CommonButton>().SetEnabled(false);
                        NoButton.GetComponent<CommonButton>().SetEnabled(false);
                        ThirdButton.GetComponent<CommonButton>().SetEnabled(false);

                        var cutin = !isGreatSuccess ? SuccessCutin : GreatSuccessCutin;

                        var effect = Instantiate(cutin, transform);

                        if (isGreatSuccess)
                        {
                            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeGreatSuccess);
                            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceGreatSuccess);
                        }
                        else
                        {
                            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeNormalSuccess);
                            SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.VoiceSuccess);
                        }
                        effect.GetComponent<BaseAnimator>().AfterEvent = () =>
                        {
                            // With no level gain and no skill-up, ReloadEvent runs directly.
                            // Otherwise the level-up popup is shown, and its close action either
                            // changes to PowerBase at max level or reloads and hides this popup.
                            var level = AfterEntity.Level - BeforeEntity.Level;
                            if (level == 0 && skillUpCount == 0)
                            {
                                ReloadEvent();
                            }
                            else
                            {
                                var levelUp = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.LevelUp)));
                                var popup = levelUp.GetComponent<PopupLevelUp>();
                                popup.Init(BeforeEntity, AfterEntity);
                                popup.NoEvent = () =>
                                {
                                    Destroy(popup.gameObject);
                                    var isMaxLevel = SVC.Ball.IsMaxLevel(AfterEntity, true);
                                    if (isMaxLevel)
                                    {
                                        GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.PowerBase, false, false, true);
                                        return;
                                    }
                                    ReloadEvent();
                                    Hide();
                                };
                                //LevelUpに遷移するとき
                                SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeLevelUp);
                            }
                        };
                    });
            };

            // The video offer is skipped when great success is already certain, when no ad views
            // remain, or when a 0–100 roll is above great_success_fix_factor. For example, with a
            // factor of 30, a roll of 45 runs a normal power-up and a roll of 20 offers the ad.
            if (SVC.Enhance.GetGreatSuccessPercent() == 100)
            {
                powerUpAction.Invoke();
                return;
            }
            else
            {
                var videoAdModel = SVC.Entity.GetPlayerVideoEntity(AdZone.VideoPower);
                var remainingAdCount = videoAdModel.Count;
                if (remainingAdCount <= 0)
                {
                    powerUpAction.Invoke();
                    return;
                }

                var percentFix = GM.I.GetParam("great_success_fix_factor");
                var randomBallSkillUp = Random.Range(0f, 100f);
                if (randomBallSkillUp > percentFix)
                {
                    powerUpAction.Invoke();
                    return;
                }

                var inst = Instantiate(GRResourceCommon.LoadPrefab(PopupExt.ObtainPath(Popup.VideoAd)));
                var popup = inst.GetComponent<PopupVideoAd>();
                popup.VideoDescription.text = GlobalWord.VideoAdPowerup;
                popup.NoText.text = "強化";
                popup.OkEvent = () =>
                {
                    // Only after the ad reward callback fires is the remaining ad count decreased
                    // and the great success forced. The power-up then runs after the ad popup has
                    // hidden.
                    SVC.Ad.ShowRewardVideoAd(AdZone.VideoPower, () =>
                    {
                        SVC.Entity.GetPlayerVideoEntity(AdZone.VideoPower).Count--;
                        forceGreatSuccess = true;
                        popup.Hide(() =>
                        {
                            powerUpAction.Invoke();
                        });
                    });
                };
                // Declining the ad still runs the power-up, but with only the normal great success
                // chance.
                popup.NoEvent = () =>
                {
                    popup.Hide(() =>
                    {
                        powerUpAction.Invoke();
                    });
                };
            }
        });
    }


    private int GetSkillLevelUpLottery(float BallSkillUpRate)
    {
        // Any rate of 1 or more yields no skill-up here. Otherwise the rate is a ratio: 0.3 means
        // a roll of at most 0.3 out of 1 wins.
        if (BallSkillUpRate >= 1)
        {
            return 0;
        }

        float random = Random.Range(0.0f, 1f);
        return random <= BallSkillUpRate ? 1 : 0;
    }
}
