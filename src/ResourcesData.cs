/// <summary>
/// Central table of asset locations and audio clip names: prefab and texture folder prefixes,
/// background music names, sound effect, voice and jingle names, and one movie path. Every member
/// is a static readonly string, so none needs an instance of this MonoBehaviour. No value carries a
/// file extension.
/// </summary>
public class ResourcesData : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Prefab folders for shared UI components. Like every path constant through FootStepsPath,
    /// each ends in a slash so an asset name can be appended directly.
    /// </summary>
    public static readonly string CellPath = "Prefabs/Scene/UI/00_Component/Cell/";
    public static readonly string TextMeshProPath = "Prefabs/Scene/UI/00_Component/TextMeshPro/";
    /// <summary>
    /// Prefab folders for in-game objects; IngamePrefabPath is the parent folder of the three
    /// before it.
    /// </summary>
    public static readonly string EnemyPath = "Prefabs/Scene/Ingame/Enemy/";
    public static readonly string GimmickPath = "Prefabs/Scene/Ingame/Gimmick/";
    public static readonly string CutinPath = "Prefabs/Scene/Ingame/Cutin/";
    public static readonly string IngamePrefabPath = "Prefabs/Scene/Ingame/";
    /// <summary>
    /// PopupPath sits beside CellPath and TextMeshProPath under the shared component folder, while
    /// SelectAreaPath belongs to the quest UI folder.
    /// </summary>
    public static readonly string PopupPath = "Prefabs/Scene/UI/00_Component/Popup/";
	public static readonly string SelectAreaPath = "Prefabs/Scene/UI/01_Quest/SelectArea/";

    /// <summary>
    /// Texture folders. SkillIconPath is nested inside BallPath, and the two banner folders and the
    /// two information folders each share a parent folder.
    /// </summary>
    public static readonly string BackgroundPath = "Textures/bg_story/";
    public static readonly string BallPath = "Textures/chara_ball/";
    public static readonly string SkillIconPath = "Textures/chara_ball/BallParts/";
    public static readonly string DetailSkillIconPath = "Textures/Outgame/PopupFriendsDetail/";
    public static readonly string BossPath = "Textures/Boss/";
    public static readonly string MainUIPath = "Textures/Main/";
    public static readonly string ThumbPath = "Textures/Thumb/";
    public static readonly string IconPath = "Textures/icon/";
    public static readonly string CharPath = "Textures/chara_story/";
    public static readonly string RealAnimalPath = "Textures/chara_skill_animal/";
    public static readonly string SkillTextPath = "Textures/chara_skill_text/";
    public static readonly string BannerEventPath = "Textures/banner/event/";
    public static readonly string BannerGachaPath = "Textures/banner/gacha/";
    public static readonly string GachaButtonPath = "Textures/Outgame/Gacha/button/";
    public static readonly string InformationNormalPath = "Textures/information/normal/";
    public static readonly string InformationEventPath = "Textures/information/event/";
    public static readonly string FootStepsPath = "Textures/footsteps/";

    /// <summary>
    /// Background music clip names, given bare with no folder; BgmTop2 names a 30 second variant of
    /// BgmTop's clip.
    /// </summary>
    public static readonly string BgmCommon = "bgm_theme_inst";
    public static readonly string BgmTop = "bgm_theme_song";
    public static readonly string BgmTop2 = "bgm_theme_song_30sec";
    public static readonly string BgmHome = "bgm_home";
    public static readonly string BgmHome2 = "bgm_home_2";
    public static readonly string BgmBattleFriends = "bgm_battle_friends";
    public static readonly string BgmBattleEnemy = "bgm_battle_enemy";
    public static readonly string BgmGacha = "bgm_summernight";

    /// <summary>
    /// Sound effects for battle and in-game events; SeSilent names a silent commentary clip rather
    /// than an effect.
    /// </summary>
    public static readonly string SeSilent = "chara_voice_commentary_silent";
    public static readonly string SeGameover = "se_gameover";
    public static readonly string SeCutinBattle = "se_cutin_start_battle";
    public static readonly string SeCutinWave = "se_cutin_start_wave";
    public static readonly string SeCutinBoss = "se_cutin_boss";
    public static readonly string SeCutinMyturn = "se_cutin_start_myturn";
    public static readonly string SeCutinSkill = "se_cutin_skill";
    /// <summary>
    /// Appear and disappear effects come in separate ball, enemy and boss variants.
    /// </summary>
    public static readonly string SeAppearBoss = "se_appear_boss";
    public static readonly string SeAppearEnemy = "se_appear_enemy";
    public static readonly string SeDisappearBall = "se_disappear_ball";
    public static readonly string SeDisappearEnemy = "se_disappear_enemy";
    public static readonly string SeDisappearBoss = "se_disappear_boss";
    public static readonly string SeHitNormal = "se_hit_normal";
    public static readonly string SeHitCritical = "se_hit_critical";
    public static readonly string SeEffect = "se_effect";
    public static readonly string SeEffectGimmick = "se_effect_gimmick";
    public static readonly string SeBossAttackBeams = "se_attack_beams";
    public static readonly string SeBossAttackJump = "se_attack_jump";
    public static readonly string SeBossAttackThrow = "se_attack_throw";
    public static readonly string SeBossAnger = "se_boss_anger";
    public static readonly string SeBossImpatience = "se_boss_impatience";
    public static readonly string SeHeal = "se_heel";
    public static readonly string SeHealAppear = "se_heel_appear";
    public static readonly string SeWarp = "se_warp";
    public static readonly string SeAccel = "se_accel";
    public static readonly string SeDestruction = "se_destruction";
    public static readonly string SeBalloonBomb = "se_baloonbomb";

    /// <summary>
    /// Sound effects for menus, rewards, gacha and login screens; the three SeGachaGet fields hold
    /// jingle clip names despite their Se prefix.
    /// </summary>
    public static readonly string SeGaugeUp = "se_gaugeup";
    public static readonly string SeLevelUp = "se_levelup";
    public static readonly string SeRankUp = "se_rankup";
    public static readonly string SeNormalSuccess = "se_normal_success";
    public static readonly string SeGreatSuccess = "se_great_success";
    public static readonly string SeStageClear = "se_clear";
    public static readonly string SeItemGet = "se_item_get";
    public static readonly string SeTap = "se_tap";
    public static readonly string SeHomeTap = "se_home_tap";
    public static readonly string SeHomeTapCoin = "se_home_tap_sozai";
    public static readonly string SeHomeHide = "se_home_hide";
    public static readonly string SePull = "se_pull";
    public static readonly string SePullSkill = "se_pull_big";
    public static readonly string SeGachaTap = "se_gacha_tap";
    public static readonly string SeGachaWalk = "se_gacha_walk";
    public static readonly string SeGachaGet4 = "jingle_gacha_get4";
    public static readonly string SeGachaGet3 = "jingle_gacha_get3";
    public static readonly string SeGachaGet2 = "jingle_gacha_get2";
    public static readonly string SeShootingStar = "se_shootingstar";
    public static readonly string SeEarthquake = "se_earthquake";
    public static readonly string SeFeelBad = "se_feel_bad";
    public static readonly string SeFeelGood = "se_feel_good";
    public static readonly string SeLoginCutin = "se_loginbonus_cutin";
    public static readonly string SeLoginItem = "se_loginbonus_item";
    public static readonly string SeTitleTap = "se_title_tap";

    /// <summary>
    /// Character voice clips. Each of these strings keeps the se_ prefix, so the field's Voice
    /// prefix, not the clip name, marks the group.
    /// </summary>
    public static readonly string VoiceTitleArai = "se_title_arai";
    public static readonly string VoiceTitleFennec = "se_title_fennec";
    public static readonly string VoiceTitleServal = "se_title_serval";
    public static readonly string VoiceTitleTripple = "se_title_triple";
    public static readonly string VoiceEnterBattle = "se_enteringame_serval";
    public static readonly string VoiceStartBattle = "se_battlestart_serval";
    public static readonly string VoiceStageClear1 = "se_clear_serval";
    public static readonly string VoiceStageClear2 = "se_clear_arai";
    public static readonly string VoiceGameover = "se_gameover_arai";
    public static readonly string VoiceGachaResult1 = "se_gacharesult_serval";
    public static readonly string VoiceGachaResult2 = "se_gacharesult_arai";
    public static readonly string VoiceGachaEnter = "se_gachaenter_fennec";
    public static readonly string VoiceRankup = "se_rankup_arai";
    public static readonly string VoiceSuccess = "se_success_fennec";
    public static readonly string VoiceGreatSuccess = "se_greatsuccess_fennec";
    public static readonly string VoiceLimitBreak = "se_limitbreak_fennec";
    public static readonly string VoiceKemoP = "se_point_fennec";

    /// <summary>
    /// Gacha jingles, held apart from the SeGachaGet jingles above.
    /// </summary>
    public static readonly string JingleGachaLegend = "jingle_gacha_legend";
    public static readonly string JingleGachaNomal = "jingle_gacha_nomal";

    /// <summary>
    /// Generic hit and block effects, kept apart from the battle hit effects SeHitNormal and
    /// SeHitCritical.
    /// </summary>
    public static readonly string SeHit = "se_hit";
    public static readonly string SeBlock = "se_block";

    public static readonly string SeCameraShere = "se_camera_share";
    public static readonly string SeGachaOpen = "se_gacha_open";

    /// <summary>
    /// VoiceUnyo is the only voice constant whose clip name uses a voice_ prefix.
    /// </summary>
    public static readonly string VoiceUnyo = "voice_unyo";

    /// <summary>
    /// BreakSe names its clip with a bare word, without the se_ prefix most other effects use.
    /// </summary>
    public static readonly string BreakSe = "break";

    /// <summary>
    /// Unlike the folder constants above, this is a full relative path to one movie asset, with no
    /// trailing slash.
    /// </summary>
    public static readonly string PrologueMovie = "Movie/prologue";
}
