/*
 * Turns an incoming hit into health loss for a ball: TakeDamage skips invulnerable targets and
 * runs CulcDamage to scale the raw damage by the attacker's luck-based critical, passive-skill
 * killer, attack and defense factors. It then spawns text, hit, cut and first-hit effects, plays a
 * sound, subtracts Hp, passes the damage to a drain skill on the attacker and raises DamageEvent.
 * Start caches a flat, level-based defense for ally balls only.
 */
using UnityEngine;
using System.Linq;
using System;

public class BallDamagable : CharaDamagable
{
    [SerializeField]
    protected DamageEffectType DamageEffect = DamageEffectType.Hit;

    [SerializeField]
    protected DamageEffectType DamageSoundEffect = DamageEffectType.DamageSound;

    [SerializeField]
    protected DamageEffectType DamageCutEffect = DamageEffectType.DamageCut;

    [SerializeField]
    protected DamageEffectType CriticalEffect = DamageEffectType.HitCritical;

    [SerializeField]
    DamageEffectType KillerEffect = DamageEffectType.HitKiller;

    [SerializeField]
    DamageEffectType SpecialKillerEffect = DamageEffectType.HitSkill;

    [SerializeField]
    protected DamageEffectType DamageTextEffect;

    /// <summary>
    /// Raised last, with the final damage and the attacker, after Hp has been reduced.
    /// </summary>
    public Action<int, GameObject> DamageEvent { get; set; }

    /// <summary>
    /// 体力参照用
    /// </summary>
    CharaHealth SelfHealth;
    /// <summary>
    /// 攻撃への補正値参照用
    /// </summary>
    BallPresenter SelfBall;
    /// <summary>
    /// レベルアップで増えた防御力
    /// </summary>
    int DefenseByLevel = 0;

    void Start()
    {
        // Enemy balls keep DefenseByLevel at 0.
        var ally = GetComponent<AllyPresenter>();
        if (ally != null)
        {
            // レベルによる防御力を受け取る
            DefenseByLevel = SVC.Ball.GetDefenseParam(ally.PlayerBallEntity);
        }
    }

    /// <summary>
    /// ダメージを食らう処理
    /// </summary>
    /// <param name="Damage">そのまま食らうダメージ</param>
    public override void TakeDamage(int Damage, GameObject Obj, DamageType Type = DamageType.Normal)
    {
        //ダメージを食らう処理

        if (SelfHealth == null)
        {
            SelfHealth = GetComponent<CharaHealth>();
        }

        //無敵か確認
        if (SelfHealth.IsMuteki ||
            SelfHealth.IsForceMuteki)
        {
            return;
        }

        float factor = 1f;
        float killer = 0f;
        float specialKiller = 0f;
        float defense = 0f;

        // Damage is rewritten in place; factor, killer, specialKiller and defense come back only
        // to choose the visuals below.
        CulcDamage(Obj, Type, ref Damage, ref factor, ref killer, ref specialKiller, ref defense);

        // エフェクトは二体の中間地点に作成する
        Vector3 halfPosition = (transform.position + Obj.transform.position) / 2;

        var damageTextObject = SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(DamageTextEffect, transform).gameObject;
        damageTextObject.transform.position = transform.position;
        EffectTextHolder effectTextHolder = damageTextObject.GetComponent<EffectTextHolder>();
        effectTextHolder.SetDamageValue(Damage);

        string SEFilePath = ResourcesData.SeHitNormal;

        //ダメージにより振る舞いを分ける
        if (factor != 1)
        {
            effectTextHolder.SetFontMaterial(GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/DFSoGei_FontCritical"));
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(CriticalEffect, transform.position, Quaternion.identity, transform);
            SEFilePath = ResourcesData.SeHitCritical;
        }
        else if (killer > 0f)
        {
            effectTextHolder.SetFontMaterial(GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/DFSoGei_FontCombo"));
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(KillerEffect, transform.position, Quaternion.identity, transform);
        }
        else if (specialKiller > 0f)
        {
            effectTextHolder.SetFontMaterial(GRResourceCommon.LoadMaterial("Fonts/TextMeshPro/DFSoGei_FontCombo"));
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(SpecialKillerEffect, transform.position, Quaternion.identity, transform);
        }
        else
        {
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(DamageEffect, halfPosition, true);
        }

        //SEを鳴らす
        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(SEFilePath);

        //ダメージ軽減してる場合はエフェクトを発生させる
        if (defense > 0f)
        {
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(DamageCutEffect, transform.position, Quaternion.identity, transform);
        }

        var ballAttack = Obj.GetComponent<BallAttacker>();
        // The extra sound effect plays only on a ball's first damaging contact after its launch.
        if (ballAttack != null && ballAttack.IsFirstAttack)
        {
            SingletonMonoBehaviour<DamageEffectCache>.Instance.Instantiate(DamageSoundEffect, transform.position, false);
        }

        // ダメージを食らった時に横から手が出てくるようにする
        GetComponent<BallView>().OnDamage();

        // "ダメージを受けたら体力を減らす"
        SelfHealth.Hp -= Damage;

        var drainSkill = Obj.GetComponent<DrainPassiveSkill>();
        if (drainSkill != null)
        {
            // Receives the final damage, after all factors and the flat defense.
            drainSkill.OnDrain(Damage);
        }

        DamageEvent?.Invoke(Damage, Obj);
    }

    /// <summary>
    /// ダメージ計算メソッド
    /// </summary>
    /// <param name="Opponent">与えてくる相手</param>
    private void CulcDamage(GameObject Opponent, DamageType Type, ref int Damage, ref float Critical, ref float Killer, ref float SpecialKiller, ref float Defense)
    {
        float Att = 0;
        float SilentDefense = 0f;

        // Modifiers apply only when the attacker is a ball; otherwise Att stays 0, so tinalAttack
        // is 1 and the other factors stay neutral.
        var targetBall = Opponent.GetComponent<BallPresenter>();
        if(targetBall != null)
        {
            if(SelfBall == null)
            {
                SelfBall = gameObject.GetComponent<BallPresenter>();
            }

            // クリティカル値を攻撃の発生源の運から決める
            Critical = SVC.Ball.GetCriticalFactor(targetBall.Health.Luck);

            var skillComponents = Opponent.GetComponents<PassiveSkill>();

            Killer = skillComponents.Sum((skill) => skill.GetDamageFactor(targetBall, SelfBall));
            Killer += skillComponents.Sum((skill) => skill.GetDamageAngerFactor(SelfBall));
            Killer += skillComponents.Sum((skill) => skill.GetDamageSilenceFactor(SelfBall));
            // The attacking ball's weak-point flag adds to Killer, and the next check zeroes it
            // again for non-critical damage types.
            Killer += targetBall.Health.IsAttackWeakPoint ? GM.I.GetParam("weak_point_gimmick_factor") : 0f;

            bool isCritical = DamageTypeExt.ObtainIsCritical(Type);
            // Non-critical damage types drop both the critical and killer bonuses, but special
            // killer, defense and attack factors still apply.
            if (!isCritical)
            {
                Critical = 1f;
                Killer = 0f;
            }

            SpecialKiller = skillComponents.Sum((skill) => skill.GetSpecialDamageFactor(targetBall, SelfBall));

            Defense = GetComponents<PassiveSkill>().Sum((skill) => skill.GetDefenseFactor());
            // Skill defense is capped at 1 before silent defense is added, and the sum is capped
            // at 1 again, so full defense zeroes the scaled damage.
            Defense = (Defense > 1f) ? 1f : Defense;
            SilentDefense = GetComponents<PassiveSkill>().Sum((skill) => skill.GetSilentDefenseFactor());

            // 相手のパッシブスキルをサーチ、攻撃力増加パッシブを探す
            Att = skillComponents.Sum((skill) => skill.GetAttackFactor());
        }

        //ダメージにランダムで補正をかける
        float Factor = GM.I.GetParam("damage_factor");
        // Rand is drawn on every hit, so identical hits can deal different damage.
        float Rand = UnityEngine.Random.Range(GM.I.GetParam("damage_rand_start"), GM.I.GetParam("damage_rand_end"));

        //防御力計算
        float TinalDefense = Defense + SilentDefense;
        TinalDefense = (TinalDefense > 1f) ? 1f : TinalDefense;

        // 攻撃力計算
        var tinalAttack = 1f + Att;
        // An attack bonus below -1 would flip the sign, so the multiplier floors at 0.
        tinalAttack = (tinalAttack < 0) ? 0 : tinalAttack;
        var attack = Damage * 1f * tinalAttack;

        //与えるダメージ計算
        Damage = (int)Math.Round(attack * Critical * Rand * Factor * (1 - TinalDefense) * (1 + Killer + SpecialKiller));

        // 計算したダメージからレベルによる防御力を引く
        Damage -= DefenseByLevel;

        //ダメージが負の値にならないようにする
        if (Damage < 1)
        {
            Damage = 1;
        }
    }
}
