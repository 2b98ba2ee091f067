/*
 * Encrypts text to a Base64 string and decrypts it back with AES in ECB mode and PKCS7 padding,
 * using a key derived from a passphrase. Both methods must keep the same key derivation, mode and
 * padding, or ciphers made by one cannot be read by the other.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Adviser.NetStd.Library.Utilities
{
    public static class CryptingUtility
    {

        public static string Encrypt(string text, string cryptoKey)
        {
            // An empty or null text or key yields an empty string rather than an exception.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(cryptoKey))
                return string.Empty;
            using (var md5 = new MD5CryptoServiceProvider())
            {
                using (var aesAlg = new AesCryptoServiceProvider())
                {
                    // The MD5 hash of the UTF-8 passphrase is 16 bytes, so any passphrase length
                    // gives a 128-bit AES key.
                    aesAlg.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
                    // ECB takes no IV, so the same text and key always produce the same cipher.
                    aesAlg.Mode = CipherMode.ECB;
                    aesAlg.Padding = PaddingMode.PKCS7;
                    using (var encryptor = aesAlg.CreateEncryptor())
                    {
                        var inputData = Encoding.UTF8.GetBytes(text);
                        var encrypted = encryptor.TransformFinalBlock(inputData, 0, inputData.Length);
                        // Base64 keeps the binary cipher storable as text, which Decrypt expects.
                        return Convert.ToBase64String(encrypted, 0, encrypted.Length);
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
                using (var aesAlg = new AesCryptoServiceProvider())
                {
                    aesAlg.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(cryptoKey));
                    aesAlg.Mode = CipherMode.ECB;
                    aesAlg.Padding = PaddingMode.PKCS7;
                    using (var decryptor = aesAlg.CreateDecryptor())
                    {
                        // Input that is not Base64 throws FormatException here.
                        var entryData = Convert.FromBase64String(cipher);
                        // A cipher made with another key can fail the padding check and throw.
                        var plainText = decryptor.TransformFinalBlock(entryData, 0, entryData.Length);
                        return Encoding.UTF8.GetString(plainText);
                    }
                }
            }
        }
    }
}
