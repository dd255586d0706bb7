public enum SkillType
{
    /// <summary>
    /// Null is 0, so an unset SkillType reads as Null; the rest count up, so Damage is 4 and
    /// Special is 26.
    /// </summary>
    Null = 0,        // 空白
    Attack,          // 攻撃力を上げる
    Defense,         // 防御力を上げる
    SilentDefense,   // 非モード防御力を上げる
    Damage,          // 攻撃する
    HealHp,          // HPを回復する
    HealAbnormal,    // 状態異常を回復する
    SkillTurn,       // スキルを再使用可能ターンに変化
    Speed,           // 速度を変化させる
    Weight,          // 重さを変化させる
    DeleteGimmick,   // 特定の岩を破壊する
    DirectionChange, // モードを変化させる
    Warp,            // 特定の岩をワープさせる
    Poison,          // 相手を毒状態にする
    GimmickCreate,   // ギミック発生
    Sleep,           // 相手を睡眠状態にする
    AddCombo,        // スキル再発動状態にする
    Drain,           // ダメージを与えるとともにHPを得る
    Seal,            // 相手をスキル封印状態にする
    /// <summary>
    /// The passive forms take 19–21 and are distinct from Poison (13), Sleep (15) and Seal (18).
    /// </summary>
    PassivePoison,   // 相手を毒状態にする（被毒） 被毒はモード攻撃の被害を受けると発動する
    PassiveSleep,    // 相手を睡眠状態にする（被眠）被眠はモード攻撃の被害を受けると発動する
    PassiveSeal,     // 相手を封印状態にする（スキル封印） スキル封印はモード攻撃の被害を受けると発動する
    DamageAnger,     // アングリーモードのダメージ
    DamageSilence,   // サイレンスモードのダメージ
    ModeFactorAnger, // アングリーモードのモードファクターを変化させる
    ModeFactorNormal,// ノーマルモードのモードファクターを変化させる
    Special,         // ── 自分が攻撃を受けた時 ──
}
