using System;
using System.Security.Cryptography;
using System.Text;

namespace Adviser.NetStd.Library.Utilities
{
    public static class CryptingUtility
    {

        public static string Encrypt(string text, string cryptoKey)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(cryptoKey))
                return string.Empty;
            using (var md5 = new MD5CryptoServiceProvider())
            {
                using (var des = new AesCryptoServiceProvider())
                {
                    var byteHash = md5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
                    des.Key = byteHash;
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.PKCS7;
                    using (var ct = des.CreateEncryptor())
                    {
                        var inputData = Encoding.UTF8.GetBytes(text);
                        var b = ct.TransformFinalBlock(inputData, 0, inputData.Length);
                        return Convert.ToBase64String(b, 0, b.Length);
                    }
                }
            }
        }

        public static string Decrypt(string cipher, string cryptoKey)
        {
            if (string.IsNullOrEmpty(cipher) || string.IsNullOrEmpty(cryptoKey))
                return string.Empty;
            using (var md5 = new MD5CryptoServiceProvider())
            {
                using (var des = new AesCryptoServiceProvider())
                {
                    var byteHash = md5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
                    des.Key = byteHash;
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.PKCS7;
                    using (var ct = des.CreateDecryptor())
                    {
                        var entryData = Convert.FromBase64String(cipher);
                        var b = ct.TransformFinalBlock(entryData, 0, entryData.Length);
                        return Encoding.UTF8.GetString(b);
                    }
                }
            }
        }
    }
}
