// Stand-in for UniRx's Unit, Pair<T> and Timestamped<T> value types.
using System;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's Unit, ToString here gives the type name, not "()".
    /// </summary>
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct Pair<T>
    {
        public Pair(T previous, T current) { Previous = previous; Current = current; }
        public T Previous { get; }
        public T Current { get; }
    }

    public struct Timestamped<T>
    {
        public Timestamped(T value, DateTimeOffset timestamp) { Value = value; Timestamp = timestamp; }
        public T Value { get; }
        public DateTimeOffset Timestamp { get; }
    }
}
