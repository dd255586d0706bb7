/*
 * Keeps a running count for each of six item kinds, the S, M and L sizes of the level-up and
 * skill-level-up items, so each thumb of such an item can show which occurrence it is.
 * CommonTableModel calls Init when it clears its table, then IncreaseItemCount followed by
 * GetItemCount for every item thumb it places.
 */
using System;

[Serializable]
public class ItemCountData
{
    private int LvPowerSCount;
    private int LvPowerMCount;
    private int LvPowerLCount;
    private int SkillLvPowerSCount;
    private int SkillLvPowerMCount;
    private int SkillLvPowerLCount;

    public ItemCountData()
    {
    }

    /// <summary>
    /// Puts all six counters back to zero before a new numbering pass.
    /// </summary>
    public void Init()
    {
        LvPowerSCount = 0;
        LvPowerMCount = 0;
        LvPowerLCount = 0;
        SkillLvPowerSCount = 0;
        SkillLvPowerMCount = 0;
        SkillLvPowerLCount = 0;
    }

    public void IncreaseItemCount(ItemEntity Entity)
    {
        // An item whose key is not one of the six leaves every counter unchanged.
        if(Entity.ItemKey == ItemKey.LvPowerS)
        {
            LvPowerSCount++;
        }
        else if (Entity.ItemKey == ItemKey.LvPowerM)
        {
            LvPowerMCount++;
        }
        else if (Entity.ItemKey == ItemKey.LvPowerL)
        {
            LvPowerLCount++;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerS)
        {
            SkillLvPowerSCount++;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerM)
        {
            SkillLvPowerMCount++;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerL)
        {
            SkillLvPowerLCount++;
        }
    }

    /// <summary>
    /// After three increases for LvPowerS this returns 3 for LvPowerS; a tracked key that was never
    /// increased returns 0.
    /// </summary>
    public int GetItemCount(ItemEntity Entity)
    {
        if(Entity.ItemKey == ItemKey.LvPowerS)
        {
            return LvPowerSCount;
        }
        else if (Entity.ItemKey == ItemKey.LvPowerM)
        {
            return LvPowerMCount;
        }
        else if (Entity.ItemKey == ItemKey.LvPowerL)
        {
            return LvPowerLCount;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerS)
        {
            return SkillLvPowerSCount;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerM)
        {
            return SkillLvPowerMCount;
        }
        else if (Entity.ItemKey == ItemKey.SkillLvPowerL)
        {
            return SkillLvPowerLCount;
        }
        else
        {
            // -1 marks a key with no counter, which keeps it apart from a tracked key that is
            // still at zero.
            return -1;
        }

    }
}
