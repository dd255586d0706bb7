/// <summary>
/// Lists damage effect kinds: text, sound, cut and four hit variants.
/// </summary>
public enum DamageEffectType
{
    DamageText = 0,
    DamageSound,
    DamageCut,
    Hit,
    HitCritical,
    HitKiller,
    HitSkill
}
