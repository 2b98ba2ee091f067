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

            using var hashMd5 = new MD5CryptoServiceProvider();
            using var aesAlg = new AesCryptoServiceProvider();
            aesAlg.Key = hashMd5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
            aesAlg.Mode = CipherMode.ECB;
            aesAlg.Padding = PaddingMode.PKCS7;
            using var encryptor = aesAlg.CreateEncryptor();
            var dataSalted = Encoding.UTF8.GetBytes(text);
            var encrypted = encryptor.TransformFinalBlock(dataSalted, 0, dataSalted.Length);

            return System.Convert.ToBase64String(encrypted, 0, encrypted.Length);
        }

        public static string Decrypt(string cipher, string cryptoKey)
        {
            if (string.IsNullOrEmpty(cipher) || string.IsNullOrEmpty(cryptoKey))
                return string.Empty;

            using var hashMd5 = new MD5CryptoServiceProvider();
            using var aesAlg = new AesCryptoServiceProvider();
            aesAlg.Key = hashMd5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
            aesAlg.Mode = CipherMode.ECB;
            aesAlg.Padding = PaddingMode.PKCS7;
            using var decryptor = aesAlg.CreateDecryptor();

            var cipherBytes = System.Convert.FromBase64String(cipher);
            var plainText = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
            return Encoding.UTF8.GetString(plainText);
        }
    }
}
