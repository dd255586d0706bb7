/*
 * ScriptableObject holding the Inspector-set password and salt from which AESCryption derives its
 * key and IV.
 */
using UnityEngine;

public class AESConfig : ScriptableObject
{
    [SerializeField]
    private string password = string.Empty;

    [SerializeField, Tooltip("Must over 8 chars.")]
    private string salt = string.Empty;

    public string Password
    {
        get { return password; }
    }

    public string Salt
    {
        get { return salt; }
    }
}
