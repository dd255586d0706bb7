// Stand-in for Unity's UnityEngine.Hash128 (engine stand-in, see README).
using System;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly ulong high, low;

        Hash128(ulong high, ulong low) { this.high = high; this.low = low; }

        // 32 hex digits; shorter text is padded with zeros on the right as Unity does.
        public static Hash128 Parse(string hashString)
        {
            var hex = (hashString ?? "").PadRight(32, '0').Substring(0, 32);
            return new Hash128(Convert.ToUInt64(hex.Substring(0, 16), 16), Convert.ToUInt64(hex.Substring(16), 16));
        }

        public override string ToString() => high.ToString("x16") + low.ToString("x16");
        public bool Equals(Hash128 other) => high == other.high && low == other.low;
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => HashCode.Combine(high, low);
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
    }
}
