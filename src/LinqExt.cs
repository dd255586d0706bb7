/*
 * Small LINQ helpers. RandomAt picks an element through UnityEngine.Random, whose exclusive upper
 * bound keeps the index below the count, and gives default for an empty sequence. Both
 * FirstOrDefault variants return the first element or default. Chunks splits a sequence into
 * fixed-size groups, and JoinString joins strings with a separator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class LinqExt
{
    /// <summary>
    /// ランダムな値を返す
    /// </summary>
    /// <param name="ie"></param>
    /// <returns></returns>
    public static T RandomAt<T>(this IEnumerable<T> ie)
    {
        if (!ie.Any())
        {
            return default(T);
        }

        return ie.ElementAt(UnityEngine.Random.Range(0, ie.Count()));
    }

    public static T FirstOrDefaultFromMaster<T>(this IEnumerable<T> ie, string SheetName, int Index)
    {
        var mMessage = ie.FirstOrDefault();

        return mMessage;
    }

    public static T FirstOrDefaultFromDB<T>(this IEnumerable<T> ie, string SheetName, int Index)
    {
        var mMessage = ie.FirstOrDefault();

        return mMessage;
    }

    public static IEnumerable<IEnumerable<T>> Chunks<T>(this IEnumerable<T> List, int Size)
    {
        while (List.Any())
        {
            // For example, five items with Size 2 yield groups of 2, 2 and 1; each group is a lazy
            // Take over the skipped source.
            yield return List.Take(Size);
            List = List.Skip(Size);
        }
    }

    public static string JoinString(this IEnumerable<string> Words, string Separator)
    {
        return string.Join(Separator, Words.ToArray());
    }
}
