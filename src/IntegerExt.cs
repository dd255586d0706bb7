/// <summary>
/// Writes the decimal digits of self into output from start, most significant first, without
/// allocating, and returns the digit count; 0 writes one '0'.
/// </summary>
public static class IntegerExt
{
    public static int ToCharsNonAlloc(this int self, char[] output, int start = 0)
    {
        var n = self == 0 ? 1 : (int)System.Math.Log10(self) + 1;
        const int k0 = '0';
        for (var i = n - 1; i >= 0; i--)
        {
            var digit = self % 10;
            output[start + i] = (char)(digit + k0);
            self /= 10;
        }

        return n;
    }
}
