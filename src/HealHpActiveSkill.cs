/// <summary
/// HP回復スキル
/// </summary>
public class HealHpActiveSkill : ActiveSkill
{
    /// <summary
    /// performance HP回復
    /// </summary>
    /// <param name="Target">target is null </param>
	public override void Execute(UnityEngine.GameObject Target = null)
    {
        UnityEngine.Object.Instantiate(GRResourceCommon.Load<UnityEngine.Object>("Prefabs/Scene/Ingame/Effect/Particle_heal"), transform.position, UnityEngine.Quaternion.identity, transform);

        var health = GetComponent<BallHealth>();
        if (health != null)
        {
            // Heals a fraction of MaxHp, truncated toward zero: MaxHp 100 with FloatParam 0.255
            // adds 25. Hp is not capped here, and a ball without BallHealth gets only the effect
            // and sound.
            health.Hp += (int)(health.MaxHp * Entity.FloatParam);
        }

        SingletonMonoBehaviour<GRAudioManager>.Instance.PlaySE(ResourcesData.SeHeal);
    }
}
