// Stand-in for the UIWidgets plug-in's collection extensions (plug-in stand-in, see README).
using System;
using System.Collections.Generic;

namespace UIWidgets
{
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> handler)
        {
            foreach (var item in enumerable) handler(item);
        }
    }
}
