/*
 * Adds a flag-containment check for any enum by widening both values to ulong and masking.
 */
using UnityEngine;
using System;

public static class EnumExtensions
{
    /// <summary>
    /// 列挙型の値に、指定したフラグのビットがすべて含まれているかを判定します。
    /// </summary>
    /// <param name="self">判定される列挙型の値。</param>
    /// <param name="flag">含まれているか調べるフラグ。selfと同じ型である必要があります。</param>
    /// <returns>flagのビットがすべてselfに含まれていればtrue</returns>
    public static bool HasFlag(this Enum self, Enum flag)
    {
        if (self.GetType() != flag.GetType())
            throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");

        // Convert.ToUInt64 throws OverflowException for a negative underlying value; a flag of 0
        // yields true, since any value masked by 0 equals 0.
        var tmpSelfValue = Convert.ToUInt64(self);
        var tmpFlagValue = Convert.ToUInt64(flag);

        return (tmpSelfValue & tmpFlagValue) == tmpFlagValue;
    }
}
