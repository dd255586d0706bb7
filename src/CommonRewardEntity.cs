/*
 * Reward row with type, item parameter and count; Clone makes a shallow copy.
 */
using System;

public class CommonRewardEntity : GREntityMaster, ICloneable
{
    /// <summary>報酬タイプ</summary>
    public string Type;

    /// <summary>アイテムID</summary>
    public int Param;

    /// <summary>報酬個数</summary>
    public int Count;

    /// <summary>
    /// MemberwiseClone copies each field, and string references are shared with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
