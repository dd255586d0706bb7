/*
 * Keeps an int or a string in memory only as chars XORed with a key from
 * EasySaveUtility.GetRandomKey, and decodes it again on every read of Value. AntiCheatInt and
 * AntiCheatString each pair the encoded char array with a Defined flag. A default instance has
 * Defined false and acts as a null value. Conversions and operators decode their operands, compute
 * on a plain int or string, and wrap the result in a new instance, which encodes it again.
 * Comparison operators return AntiCheatBool rather than bool, so Equals is the way to get a plain
 * bool equality.
 */
using System;


[Serializable]
public struct AntiCheatInt
{
    /// <summary>
    /// Default instance with Defined false. Every arithmetic operator below returns it when an
    /// operand is undefined, while comparisons return AntiCheatBool.Null instead.
    /// </summary>
    public static readonly AntiCheatInt Null;

    /// <summary>
    /// Holds the decimal text of the value, with each char XORed with the key char at the same
    /// position modulo the key length. The key itself is not stored.
    /// </summary>
    private char[] EncryptValue;
    /// <summary>
    /// False only for default instances, because the constructor is the only place that sets it to
    /// true.
    /// </summary>
    private bool Defined;

    public AntiCheatInt(int Value)
    {
        var randomSeed = EasySaveUtility.GetRandomKey();
        var seedLength = randomSeed.Length;

        var intString = Value.ToString();
        var len = intString.Length;
        EncryptValue = new char[len];

        for (var i = 0; i < len; i++)
        {
            // The key repeats when the text is longer than the key. With a key of length 3, the
            // value -123 becomes the four chars '-', '1', '2', '3', and the fourth char is XORed
            // with key[0] again.
            EncryptValue[i] = (char)(intString[i] ^ randomSeed[i % seedLength]);
        }

        Defined = true;
    }

    public bool IsNull => !Defined;

    public int Value
    {
        get
        {
            // The key is fetched again here rather than kept. Decoding gives back the original
            // text only if GetRandomKey returns the same key as when the value was built.
            var randomSeed = EasySaveUtility.GetRandomKey();
            var seedLength = randomSeed.Length;

            var len = EncryptValue.Length;
            var decryptValue = new char[len];

            for (var i = 0; i < len; i++)
            {
                decryptValue[i] = (char)(EncryptValue[i] ^ randomSeed[i % seedLength]);
            }

						// If the decoded chars are not a valid int, for example after the stored
						// array was altered in memory, GM.I.ShowDataDisabledPop is called with
						// GlobalWord.AntiCheatWord and the value reads as 0 instead of throwing.
						try
						{
							return int.Parse(new string(decryptValue));
						}
						catch (Exception)
						{
							GM.I.ShowDataDisabledPop(GlobalWord.AntiCheatWord);

							return 0;
						}
        }
    }


    // 変換演算子（暗黙的）
    public static implicit operator AntiCheatInt(int x)
    {
        return new AntiCheatInt(x);
    }

    // 変換演算子（明示的。アクセスできない時は例外を投げますよ）
    public static explicit operator int(AntiCheatInt x)
    {
        if (!x.Defined) { throw new InvalidOperationException(); }

        return x.Value;
    }

    public static AntiCheatInt operator +(AntiCheatInt x)
    {
        return x;
    }

    public static AntiCheatInt operator -(AntiCheatInt x)
    {
        // Each arithmetic result is a plain int that the implicit conversion turns back into a new
        // encoded instance. An undefined operand goes straight to Null without any decoding.
        return !x.Defined ? Null : -x.Value;
    }

    public static AntiCheatInt operator +(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? Null : (x.Value + y.Value);
    }

    public static AntiCheatInt operator +(AntiCheatInt x, int y)
    {
        return !x.Defined ? Null : (x.Value + y);
    }

    public static AntiCheatInt operator +(int x, AntiCheatInt y)
    {
        return !y.Defined ? Null : (x + y.Value);
    }

    public static AntiCheatInt operator -(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? Null : (x.Value - y.Value);
    }

    public static AntiCheatInt operator -(AntiCheatInt x, int y)
    {
        return !x.Defined ? Null : (x.Value - y);
    }

    public static AntiCheatInt operator -(int x, AntiCheatInt y)
    {
        return !y.Defined ? Null : (x - y.Value);
    }

    public static AntiCheatInt operator *(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? Null : (x.Value * y.Value);
    }

    public static AntiCheatInt operator *(AntiCheatInt x, int y)
    {
        return !x.Defined ? Null : (x.Value * y);
    }

    public static AntiCheatInt operator *(int x, AntiCheatInt y)
    {
        return !y.Defined ? Null : (x * y.Value);
    }

    public static AntiCheatInt operator /(AntiCheatInt x, AntiCheatInt y)
    {
        // Division and remainder follow int rules after decoding. A zero divisor throws
        // DivideByZeroException, and 7 / 2 gives 3.
        return (!x.Defined || !y.Defined) ? Null : (x.Value / y.Value);
    }

    public static AntiCheatInt operator /(AntiCheatInt x, int y)
    {
        return !x.Defined ? Null : (x.Value / y);
    }

    public static AntiCheatInt operator /(int x, AntiCheatInt y)
    {
        return !y.Defined ? Null : (x / y.Value);
    }

    public static AntiCheatInt operator %(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? Null : (x.Value % y.Value);
    }

    public static AntiCheatBool operator !=(AntiCheatInt x, AntiCheatInt y)
    {
        // The bool results here become AntiCheatBool through a conversion from bool. An undefined
        // operand gives AntiCheatBool.Null rather than a bool result.
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : !(x.Value == y.Value);
    }

    public static AntiCheatBool operator !=(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : !(x.Value == y);
    }

    public static AntiCheatBool operator !=(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : !(x == y.Value);
    }

    public static AntiCheatBool operator ==(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value == y.Value);
    }

    public static AntiCheatBool operator ==(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value == y);
    }

    public static AntiCheatBool operator ==(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x == y.Value);
    }

    public static AntiCheatBool operator >(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value > y.Value);
    }

    public static AntiCheatBool operator >(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value > y);
    }

    public static AntiCheatBool operator >(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x > y.Value);
    }

    public static AntiCheatBool operator <(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value < y.Value);
    }

    public static AntiCheatBool operator <(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value < y);
    }

    public static AntiCheatBool operator <(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x < y.Value);
    }

    public static AntiCheatBool operator >=(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value >= y.Value);
    }

    public static AntiCheatBool operator >=(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value >= y);
    }

    public static AntiCheatBool operator >=(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x >= y.Value);
    }

    public static AntiCheatBool operator <=(AntiCheatInt x, AntiCheatInt y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value <= y.Value);
    }

    public static AntiCheatBool operator <=(AntiCheatInt x, int y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value <= y);
    }

    public static AntiCheatBool operator <=(int x, AntiCheatInt y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x <= y.Value);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is AntiCheatInt)) { return false; }
        var x = (AntiCheatInt)obj;
        // Two undefined values are equal, and a defined value never equals an undefined one. Two
        // defined values are compared by their decoded ints, not by their encoded arrays.
        return Defined == x.Defined && (!Defined || Value == x.Value);
    }

    public override int GetHashCode()
    {
        // An undefined value hashes to 0. A defined value hashes by its decoded int, so values
        // that are equal under Equals share a hash even though their arrays are separate.
        return !Defined ? 0 : Value.GetHashCode();
    }

    override public string ToString()
    {
        return !Defined ? "AntiCheatInt.Null" : Value.ToString();
    }
}


[Serializable]
public struct AntiCheatString
{
    /// <summary>
    /// Uses the same encoding as AntiCheatInt, applied to the string's own chars. There is no
    /// static Null, so default(AntiCheatString) serves as the undefined value.
    /// </summary>
    private char[] EncryptValue;
    private bool Defined;

    public AntiCheatString(string Value)
    {
        var randomSeed = EasySaveUtility.GetRandomKey();
        var seedLength = randomSeed.Length;

        var strLength = Value.Length;
        EncryptValue = new char[strLength];

        for (var i = 0; i < strLength; i++)
        {
            // Chars are XORed one by one, so the encoded array has exactly the string's length. An
            // empty string gives an empty array, which decodes back to an empty string.
            EncryptValue[i] = (char)(Value[i] ^ randomSeed[i % seedLength]);
        }

        Defined = true;
    }


    public string Value
    {
        get
        {
            var randomSeed = EasySaveUtility.GetRandomKey();
            var seedLength = randomSeed.Length;

            var strLength = EncryptValue.Length;
            var decryptValue = new char[strLength];

            for (var i = 0; i < strLength; i++)
            {
                decryptValue[i] = (char)(EncryptValue[i] ^ randomSeed[i % seedLength]);
            }

						try
						{
							return new string(decryptValue);
						}
						catch (Exception)
						{
							// On failure the popup is shown and the literal "Error" is returned in
							// place of the text.
							GM.I.ShowDataDisabledPop(GlobalWord.AntiCheatWord);

							return "Error";
						}
        }
    }

    // 変換演算子（暗黙的）
    public static implicit operator AntiCheatString(string value)
    {
        return new AntiCheatString(value);
    }

    // 変換演算子（明示的。アクセスできない時は例外を投げますよ）
    public static explicit operator string(AntiCheatString x)
    {
        if (!x.Defined) { throw new InvalidOperationException(); }
        return x.Value;
    }

    public static AntiCheatString operator +(AntiCheatString x, AntiCheatString y)
    {
        // Unlike the AntiCheatInt operators, an undefined operand does not give an undefined
        // result. The error text is wrapped as a new, defined AntiCheatString.
        return (!x.Defined || !y.Defined) ? "Error: x+y operator" : x.Value + y.Value;
    }

    public static AntiCheatString operator +(AntiCheatString x, string y)
    {
        return !x.Defined ? "Error: x+value operator" : x.Value + y;
    }

    public static AntiCheatString operator +(string x, AntiCheatString y)
    {
        return !y.Defined ? "Error: value+y operator" : x + y.Value;
    }

    public static AntiCheatBool operator !=(AntiCheatString x, AntiCheatString y)
    {
        // String == and != compare by content, so the decoded values are compared char by char and
        // case-sensitively.
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value != y.Value);
    }

    public static AntiCheatBool operator !=(AntiCheatString x, string y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value != y);
    }

    public static AntiCheatBool operator !=(string x, AntiCheatString y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x != y.Value);
    }

    public static AntiCheatBool operator ==(AntiCheatString x, AntiCheatString y)
    {
        return (!x.Defined || !y.Defined) ? AntiCheatBool.Null : (x.Value == y.Value);
    }

    public static AntiCheatBool operator ==(AntiCheatString x, string y)
    {
        return !x.Defined ? AntiCheatBool.Null : (x.Value == y);
    }

    public static AntiCheatBool operator ==(string x, AntiCheatString y)
    {
        return !y.Defined ? AntiCheatBool.Null : (x == y.Value);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is AntiCheatString)) { return false; }
        var x = (AntiCheatString)obj;
        return Defined == x.Defined && (!Defined || Value == x.Value);
    }

    public override int GetHashCode()
    {
        return !Defined ? 0 : Value.GetHashCode();
    }

    override public string ToString()
    {
        // Returns the decoded text itself, so formatting or logging the value exposes the plain
        // string.
        return !Defined ? "AntiCheatString.Null" : Value;
    }
}
