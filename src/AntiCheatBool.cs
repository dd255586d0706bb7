using System;

/// <summary>
/// AntiCheatBool(Safe type casting system)
/// </summary>
public struct AntiCheatBool {
    private char[] EncryptValue;

    /// <summary>
    /// ■コンストラクタ
    /// </summary>
    public AntiCheatBool(int Value) {
        // The key is fetched again on every read, so stored values decode only while the same key
        // is returned.
        string RandomKey = EasySaveUtility.GetRandomKey();
        int RandomKeyLength = RandomKey.Length;
        string CastTarget = Value.ToString();
        int CastTargetLength = CastTarget.Length;
        EncryptValue = new char[CastTargetLength];
        for (int i = 0; i < CastTargetLength; i++) {
            // Each digit is XORed with the key character at i modulo the key length; the key must
            // not be empty.
            EncryptValue[i] = (char)(CastTarget[i] ^ RandomKey[i % RandomKeyLength]);
        }
    }

    public bool IsNull { get { return (Value == 0) ? true : false; } }
    public bool IsFalse { get { return (Value < 0) ? true : false; } }
    public bool IsTrue { get { return (Value > 0) ? true : false; } }

    /// <summary>
    /// Get the value of the member variable.
    /// </summary>
    public int Value {
        get {
            string RandomKey = EasySaveUtility.GetRandomKey();
            int RandomKeyLength = RandomKey.Length;
            int CastTargetLength = EncryptValue.Length;
            char[] ReturnString = new char[CastTargetLength];
            for (int i = 0; i < CastTargetLength; i++) {
                ReturnString[i] = (char)(EncryptValue[i] ^ RandomKey[i % RandomKeyLength]);
            }
            try {
                return Int32.Parse(new string(ReturnString));
            }
            catch (Exception) {
                // Text that does not parse shows the data popup and returns -1, which reads as
                // false.
                GM.I.ShowDataDisabledPop(GlobalWord.AntiCheatWord);
                return -1;   
            }
        }
    }

    /// <summary>
    /// Implicit type conversion
    /// </summary>
    public static implicit operator AntiCheatBool(bool x) {
        // Converts to the shared True and False instances, created when the type is first used.
        return x ? True : False;
    }

    /// <summary>
    /// Explicit type conversion
    /// </summary>
    public static explicit operator bool(AntiCheatBool x) {
        // Null cannot become a bool, so this throws.
        if (x.Value == 0) {
            throw new InvalidOperationException();
        }
        return x.Value > 0;
    }

    /// <summary>
    /// TRUE or false determination
    /// </summary>
    public static bool operator true(AntiCheatBool x) {
        // Null is neither true nor false, so it fails both the true and false tests.
        return x.Value > 0;
    }

    /// <summary>
    /// TRUE or false determination
    /// </summary>
    public static bool operator false(AntiCheatBool x) {
        return x.Value < 0;
    }

    /// <summary>
    /// Overload != operator
    /// </summary>
    public static AntiCheatBool operator !=(AntiCheatBool x, AntiCheatBool y) {
        // When either side is Null, the result is Null instead of a boolean.
        if (x.Value == 0 || y.Value == 0) {
            return Null;
        }
        return (x.Value == y.Value) ? False : True;
    }
    public static AntiCheatBool operator !=(AntiCheatBool x, bool y) {
        // The bool becomes True or False and is compared as one.
        return x != (AntiCheatBool)y;
    }
    public static AntiCheatBool operator !=(bool x, AntiCheatBool y) {
        return (AntiCheatBool)x != y;
    }

    /// <summary>
    /// Overload == operator
    /// </summary>
    public static AntiCheatBool operator ==(AntiCheatBool x, AntiCheatBool y) {
        if (x.Value == 0 || y.Value == 0) {
            return Null;
        }
        return (x.Value != y.Value) ? False : True;
    }
    public static AntiCheatBool operator ==(AntiCheatBool x, bool y) {
        return x == (AntiCheatBool)y;
    }
    public static AntiCheatBool operator ==(bool x, AntiCheatBool y) {
        return (AntiCheatBool)x == y;
    }

    /// <summary>
    /// Negative computing
    /// </summary>
    public static AntiCheatBool operator !(AntiCheatBool x) {
        // Negating swaps 1 and -1; Null stays 0.
        return new AntiCheatBool(-x.Value);
    }

    /// <summary>
    /// Logical AND operation
    /// </summary>
    public static AntiCheatBool operator &(AntiCheatBool x, AntiCheatBool y) {
        // AND takes the smaller value, so false beats Null and Null beats true.
        return new AntiCheatBool((x.Value >= y.Value) ? y.Value : x.Value);
    }
    public static AntiCheatBool operator &(AntiCheatBool x, bool y) {
        // A bool false becomes False, so ANDing it gives false.
        return x & (AntiCheatBool)y;
    }
    public static AntiCheatBool operator &(bool x, AntiCheatBool y) {
        return (AntiCheatBool)x & y;
    }

    /// <summary>
    /// Logical OR operation
    /// </summary>
    public static AntiCheatBool operator |(AntiCheatBool x, AntiCheatBool y) {
        // OR takes the larger value, so true beats Null and Null beats false.
        return new AntiCheatBool((x.Value <= y.Value) ? y.Value : x.Value);
    }
    public static AntiCheatBool operator |(AntiCheatBool x, bool y) {
        return x | (AntiCheatBool)y;
    }
    public static AntiCheatBool operator |(bool x, AntiCheatBool y) {
        return (AntiCheatBool)x | y;
    }

    /// <summary>
    /// Overriding of equality members
    /// </summary>
    public override bool Equals(object obj) {
        if (!(obj is AntiCheatBool)) {
            return false;
        }
        AntiCheatBool temp = (AntiCheatBool)obj;
        // Equality compares decoded values, so it ignores the stored characters.
        return this.Value == temp.Value;
    }

    /// <summary>
    /// Overriding of hash function
    /// </summary>
    public override int GetHashCode() {
        return this.Value.GetHashCode();
    }
    
    /// <summary>
    /// Overriding of ToString function
    /// </summary>
    public override string ToString() {
        if (Value > 0) {
            return "AntiCheatBool.True";
        } else if (Value < 0) {
            return "AntiCheatBool.False";
        } else {
            return "AntiCheatBool.Null";
        }
    }

    // Constant
    public static readonly AntiCheatBool Null = new AntiCheatBool(0);
    /// <summary>
    /// These constants are created when the type is first used, which fetches the key then.
    /// </summary>
    public static readonly AntiCheatBool False = new AntiCheatBool(-1);
    public static readonly AntiCheatBool True = new AntiCheatBool(1);
}
