/*
 * Computes the player's stamina recovery timers, stamina changes, and rank experience progress
 * from PlayerEntity in GD.M. Stamina is recovered one step per take_stamina_interval, counted from
 * LastTakeStaminaAt, and the two timer methods return -1 when stamina is already full. AddStamina
 * and StaminaMax both reset LastTakeStaminaAt to the current time, which restarts the recovery
 * countdown.
 */
using System.Linq;
using UnityEngine;

public class CommonStatusService 
{
	[SerializeField]
	private int _ExpFactor = 1;

    [SerializeField]
    private bool _NeedsShare = true;

    public int ExpFactor
    {
        get
        {
            return _ExpFactor;
        }
        set
        {
            _ExpFactor = value;
        }
    }

    public bool NeedsShare
    {
        get
        {
            return _NeedsShare;
        }
        set
        {
            _NeedsShare = value;
        }
    }

    public int GetNextStaminaTimeUtil()
	{
        if (IsMaxStamina())
        {
            return -1;
        }

        // Time left until the next step is the interval minus the elapsed time modulo the
        // interval, e.g. interval 300 and 725 elapsed give 300 - 125 = 175.
        long UseTime = GRTimeUtil.GetNow() - GD.M.PlayerEntity.Value.LastTakeStaminaAt;
		var TakeInterval = (int)GM.I.GetParam("take_stamina_interval");
		int ModTime = (int)UseTime % TakeInterval;
		var NextAddTime = TakeInterval - ModTime;
		return NextAddTime;
	}

	public int GetMaxStaminaTimeUtil()
	{
		if (IsMaxStamina())
		{
			return -1;
		}

		var TakeInterval = (int)GM.I.GetParam("take_stamina_interval");
		int CurrentStamina = GD.M.PlayerEntity.Value.MaxStamina - GD.M.PlayerEntity.Value.Stamina - 1; //-1は最低1分は残るから
		if (CurrentStamina < 0)
		{
			CurrentStamina = 0;
		}

		// Example: max 10, stamina 7 and interval 300 give 2 full intervals plus the 175 above,
		// 775 in total.
		int Sum = CurrentStamina * TakeInterval + GetNextStaminaTimeUtil();
		return Sum;
	}

	public void AddStamina(int Count)
	{
		// Stamina is not capped here, so it can go above MaxStamina.
		GD.M.PlayerEntity.Value.Stamina += Count;
		GD.M.PlayerEntity.Value.LastTakeStaminaAt = GRTimeUtil.GetNow();
	}

	public void StaminaMax()
	{
		if (IsMaxStamina())
		{
			return;
		}

		GD.M.PlayerEntity.Value.Stamina = GD.M.PlayerEntity.Value.MaxStamina;
		GD.M.PlayerEntity.Value.LastTakeStaminaAt = GRTimeUtil.GetNow();
	}

	public bool IsMaxStamina()
	{
		return (GD.M.PlayerEntity.Value.Stamina >= GD.M.PlayerEntity.Value.MaxStamina);
	}

	private int GetCurrentRankExp()
	{
		// Experience needed to reach the current rank, the sum of the first Rank rows in
		// PlayerLevelList.
		return GD.M.PlayerLevelList.Take(GD.M.PlayerEntity.Value.Rank).Sum(entity => entity.Exp);
	}

	public int GetCurrentExp()
	{
		// Experience gained within the current rank, e.g. total 150 with 120 needed for the rank
		// gives 30.
		return GD.M.PlayerEntity.Value.Exp - GetCurrentRankExp();
	}

	public int GetCollectEnemyCount()
	{
		return GD.M.PlayerCollectEnemyList.Where(c => c.State == CollectState.Get).Count();
	}
}
