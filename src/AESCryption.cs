/*
 * Encrypts and decrypts byte arrays with Rijndael, using a 256-bit key and a 256-bit block. The
 * key and IV are derived from the password and salt of the AESConfig asset, which each call loads
 * from Resources. Because nothing else feeds the key, Decryption reverses Encryption only while
 * the same asset values are in place, and equal inputs always give equal outputs.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// http://www.buildinsider.net/small/unitytips/03
public class AESCryption {

    private const int BLOCK_SIZE = 256;  // 128 or 192 or 256
    private const int KEY_SIZE = 256;    // 128 or 192 or 256


    /// <summary>
    /// 暗号化する
    /// </summary>
    /// <param name="data">暗号化するデータ</param>
    public static byte[] Encryption(byte[] data)
    {
        var config = Resources.Load<AESConfig>("AESConfig");

        var aes = new RijndaelManaged();
        aes.KeySize = KEY_SIZE;
        aes.BlockSize = BLOCK_SIZE;

        var saltBytes = Encoding.UTF8.GetBytes (config.Salt);
        // PBKDF2 over the UTF-8 salt; Rfc2898DeriveBytes rejects salts shorter than 8 bytes, which
        // the config tooltip reflects.
        var key = new Rfc2898DeriveBytes (config.Password, saltBytes);
        key.IterationCount = 1000; // <- Default: 1000
        aes.Key = key.GetBytes(aes.KeySize / 8);
        // The IV is the next 32 bytes of the same derived stream, so both methods must take the
        // key first and then the IV.
        aes.IV = key.GetBytes(aes.BlockSize / 8);

        ICryptoTransform encrypt = aes.CreateEncryptor();
        // Default CBC mode with PKCS7 padding rounds output up to a multiple of 32 bytes, so 40
        // input bytes give 64.
        var encButter = encrypt.TransformFinalBlock(data, 0, data.Length);

        encrypt.Dispose();

        return encButter;
    }

    /// <summary>
    /// 復号化する
    /// </summary>
    /// <param name="data">復号化するバイトデータ</param>
    public static byte[] Decryption(byte[] data)
    {
        var config = Resources.Load<AESConfig>("AESConfig");

        var aes = new RijndaelManaged();
        aes.KeySize = KEY_SIZE;
        aes.BlockSize = BLOCK_SIZE;

        var saltBytes = Encoding.UTF8.GetBytes (config.Salt);
        var key = new Rfc2898DeriveBytes (config.Password, saltBytes);
        key.IterationCount = 1000; // <- Default: 1000
        aes.Key = key.GetBytes(aes.KeySize / 8);
        aes.IV = key.GetBytes(aes.BlockSize / 8);

        ICryptoTransform decrypt = aes.CreateDecryptor();
        var decButter = decrypt.TransformFinalBlock(data, 0, data.Length);

        decrypt.Dispose();

        return decButter;
    }
}
