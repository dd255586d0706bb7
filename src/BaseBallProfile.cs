/*
 * Shows one ball's name, stats, skill level and images, and can pair each stat label with an after
 * value for before/after comparisons. Setting BeforeEntity redraws everything through
 * UpdateProfile, so Init must find the child CommonBallThumb first or the thumb is left out of
 * that first redraw. SetAfterEntity, or InitAfterEntity with a clone of the current ball, fills
 * the after text of the six stat labels. SetSkillUpRate writes the skill-up chance shown beside
 * the skill level.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BaseBallProfile : MonoBehaviour {
    [SerializeField]
    PlayerBallEntity _BeforeEntity;
    [SerializeField]
    protected Text Text_Name;
    [SerializeField]
    protected BallLevel BallLevel;
    [SerializeField]
    TextChangeColor Text_SkillLv;
    [SerializeField]
    Text Text_SkillLvMax;
    [SerializeField]
    GameObject SkillSuffixObject;
    [SerializeField]
    protected Text Text_SkillUp_Percent;
    [SerializeField]
    protected TextChangeColor Text_HP;
    [SerializeField]
    protected TextChangeColor Text_ATK;
    [SerializeField]
    protected TextChangeColor Text_SPEED;
    [SerializeField]
    public TextChangeColor Text_WEIGTH;
    [SerializeField]
    public TextChangeColor Text_LUCK;
    [SerializeField]
    protected Image CharaBg;
    [SerializeField]
    protected Image Chara;
    [SerializeField]
    protected Image RealChara;
    [SerializeField]
    protected Image Icon_Group;
    [SerializeField]
    RankElement Star;
    [SerializeField]
    protected RankElement bct;
    public PlayerBallEntity BeforeEntity {
        get { return _BeforeEntity; }
        // Every assignment, including the one in Init, redraws the whole profile.
        set {
            this._BeforeEntity = value;
            UpdateProfile();
        }
    }
    public PlayerBallEntity AfterEntity { get; set; }
    public ReactiveProperty<int> Point { get; set; }
    protected CommonBallThumb BallThumb;

    public virtual void Init(PlayerBallEntity Entity) {
        // Point starts at 0, and BallThumb is looked up before BeforeEntity is set because that
        // setter calls UpdateProfile, which initialises BallThumb when present.
        Point = new ReactiveProperty<int>(0);
        BallThumb = GetComponentInChildren<CommonBallThumb>();
        BeforeEntity = Entity;
    }

    public void InitAfterEntity() {
        SetAfterEntity(BeforeEntity.Clone() as PlayerBallEntity);
    }

    protected virtual void UpdateProfile() {
        // Master data such as name, rarity and images comes from the ball entity, while per-player
        // numbers such as HP and skill level come from BeforeEntity itself. Every widget is
        // optional and skipped when not assigned.
        var Entity = BeforeEntity.GetBallEntity();
        Text_Name.text = Entity.Name;
        if (BallLevel != null) {
            BallLevel.Init(BeforeEntity, true);
        }
        if (Text_SkillLv != null) {
            Text_SkillLv.Init(BeforeEntity.SkillLevel.ToString());
        }
        if (Text_SkillLvMax != null) {
            Text_SkillLvMax.text = GM.I.GetParam("skill_max_level").ToString("R");
        }
        if (Text_SkillUp_Percent != null) {
            // The skill-up chance is cleared on each redraw; SetSkillUpRate sets it again.
            Text_SkillUp_Percent.text = string.Empty;
        }
        if (Text_HP != null) {
            Text_HP.Init(BeforeEntity.Hp.ToString());
        }
        if (Text_ATK != null) {
            Text_ATK.Init(BeforeEntity.Attack.ToString());
        }
        if (Text_SPEED != null) {
            Text_SPEED.Init(BeforeEntity.Speed.ToString());
        }
        if (Text_WEIGTH != null) {
            Text_WEIGTH.Init(BeforeEntity.Weight.ToString());
        }
        if (Text_LUCK != null) {
            Text_LUCK.Init(BeforeEntity.Luck.ToString());
        }

        if (CharaBg != null) {
            // The background sprite name ends in the rarity, so a rarity of 3 loads K_BallBack03.
            CharaBg.sprite = GRResourceCommon.LoadSprite(ResourcesData.SkillIconPath + "K_BallBack0" + Entity.Rare, false);
        }

        if (Chara != null) {
            // Character sprites are instantiated copies of the loaded sprite rather than the
            // loaded asset itself.
            Chara.sprite = Instantiate(GRResourceCommon.LoadSprite(ResourcesData.BallPath + Entity.ThumbnailImage, false));
        }
        if (RealChara != null) {
            RealChara.sprite = Instantiate(GRResourceCommon.LoadSprite("Textures/chara_story/" + Entity.StoryImage, false));
        }
        if (Icon_Group != null) {
            Icon_Group.sprite = GRResourceCommon.LoadSprite(SVC.Ball.GetTypeIcon(Entity), false);
        }
        if (Star != null) {
            Star.SetRank(Entity.Rare);
        }
        if (bct != null) {
            // This second rank row shows the Toppa value of the player's ball, while Star shows
            // the master rarity.
            bct.SetRank(BeforeEntity.Toppa);
        }

        if (BallThumb != null) {
            BallThumb.Init(BeforeEntity);
        }
    }

    public virtual void SetAfterEntity(PlayerBallEntity AfterEntity) {
        // Unlike UpdateProfile, this checks nothing for null, so all six stat labels must be
        // assigned whenever it is used.
        this.AfterEntity = AfterEntity;
        Text_SkillLv.AfterText = AfterEntity.SkillLevel.ToString();
        Text_HP.AfterText = AfterEntity.Hp.ToString();
        Text_ATK.AfterText = AfterEntity.Attack.ToString();
        Text_SPEED.AfterText = AfterEntity.Speed.ToString();
        Text_WEIGTH.AfterText = AfterEntity.Weight.ToString();
        Text_LUCK.AfterText = AfterEntity.Luck.ToString();
    }

    public void SetSkillUpRate(float BallRate, float ItemRate) {
        // Any item boost overrides the ball rate and shows a certain 100%; a zero ball rate with
        // no item hides the percentage and its suffix.
        if (ItemRate > 0) {
            Text_SkillUp_Percent.text = "100%";
            SkillSuffixObject.SetActive(true);
            return;
        }
        if (BallRate == 0) {
            Text_SkillUp_Percent.text = string.Empty;
            SkillSuffixObject.SetActive(false);
            return;
        }
        // Rates above 1 are clamped before scaling, and the fraction is truncated: 0.355 gives
        // 35%, and 1.4 gives 100%.
        int SkilUpRate = (int)((BallRate > 1f ? 1f : BallRate) * 100f);
        Text_SkillUp_Percent.text = SkilUpRate + "%";
        SkillSuffixObject.SetActive(true);
    }
}
