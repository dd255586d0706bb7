// Stand-in for the ObvaTro plug-in's AesEncryptor (protocol encryption shared with the server stand-in, see README).
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObvaTro
{
    /// <summary>AES-CBC with PKCS7 padding, text in Base64. The key and both IVs are this stand-in's own.</summary>
    public static class AesEncryptor
    {
        static readonly byte[] Key = Encoding.ASCII.GetBytes("StandInKey/GameProtocol/32bytes!");
        const string LocalIV = "StandInLocalIV16";
        const string ServerIV = "StandInServerIV!";

        public static string GetServerIV() { return ServerIV; }

        public static string Encrypt(string text) { return EncryptIV(text, LocalIV); }

        public static string DecryptString(string base64) { return DecryptIV(base64, LocalIV); }

        public static string EncryptIV(string text, string iv)
        {
            using (var aes = Create())
            {
                var data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.EncryptCbc(data, Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7));
            }
        }

        public static string DecryptIV(string base64, string iv)
        {
            using (var aes = Create())
            {
                var data = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(aes.DecryptCbc(data, Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7));
            }
        }

        static Aes Create()
        {
            var aes = Aes.Create();
            aes.Key = Key;
            return aes;
        }
    }
}
