/// <summary>
/// Distinguishes Normal from Poison damage; IDamagable.TakeDamage defaults its Type parameter to
/// Normal.
/// </summary>
public enum DamageType
{
    Normal,
    Poison,
}
