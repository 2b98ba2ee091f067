/*
 * RSA wrapper whose keys come from two PEM files named by the configuration's AppSettings
 * "publicpempath" and "privatepempath". The constructor loads both through BouncyCastle's
 * PemReader and imports them into RSACryptoServiceProvider instances. Encrypt uses the public key
 * and returns Base64, and Decrypt reverses it with the private key. A missing file makes
 * construction throw ArgumentException. PasswordFinder supplies "privatepempassword" for an
 * encrypted private key.
 */
using System.Security.Cryptography;
using System;
using Adviser.NetStd.Library.Extensions;
using Adviser.NetStd.Library.Factory;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using System.Text;

namespace Adviser.NetStd.Library.Utilities
{
    public class RsaEncryption
    {
        const string OpenSslCmd = @"openssl rsa -newkey rsa:2048 -new -nodes -x509 -days 3650 -keyout key.pem -out cert.pem";

        static RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(2048);
        private RSACryptoServiceProvider privateKey;
        private RSACryptoServiceProvider publicKey;
        /// <summary>
        /// Read once per instance, before the constructor body runs, so later configuration changes
        /// do not reach an existing instance.
        /// </summary>
        private readonly string publicPEMPath = AdviserConfigurationFactory.GetAdviserConfig().AppSettings["publicpempath"];
        private readonly string privatePEMPath = AdviserConfigurationFactory.GetAdviserConfig().AppSettings["privatepempath"];

        public RsaEncryption()
        {
            publicKey = GetPublicKeyFromPemFile(publicPEMPath);
            privateKey = GetPrivateKeyFromPemFile(privatePEMPath);
        }

        public string Encrypt(string text)
        {
            // false selects PKCS#1 v1.5 padding, which with a 2048-bit key limits the UTF-8 input
            // to 245 bytes (256 − 11).
            byte[] cipherbytes = publicKey.Encrypt(Encoding.UTF8.GetBytes(text), false);

            return Convert.ToBase64String(cipherbytes);
        }

        public string Decrypt(string encrypted)
        {
            byte[] plain = privateKey.Decrypt(Convert.FromBase64String(encrypted), false);

            return Encoding.UTF8.GetString(plain, 0, plain.Length);
        }



        public string GetPublicKey()
        {
            if (!System.IO.File.Exists(publicPEMPath))
                throw new ArgumentException("file not exist...");

            return System.IO.File.ReadAllText(publicPEMPath);
        }

        private RSACryptoServiceProvider GetPrivateKeyFromPemFile(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new ArgumentException("file not exist...");

            using (var reader = new StringReader(System.IO.File.ReadAllText(path)))
            {
                // The result is cast to a key pair and its private half to CRT parameters, which
                // hold the primes and exponents the .NET import needs.
                var key = (AsymmetricCipherKeyPair)new PemReader(reader, new PasswordFinder()).ReadObject();
                var rsaParams = DotNetUtilities.ToRSAParameters((Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)key.Private);

                RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
                csp.ImportParameters(rsaParams);
                return csp;
            }
        }

        private RSACryptoServiceProvider GetPublicKeyFromPemFile(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new ArgumentException("file not exist...");

            using (var reader = new StringReader(System.IO.File.ReadAllText(path)))
            {
                var pr = new PemReader(reader);
                // The reader must return RsaKeyParameters, as it does for the SubjectPublicKeyInfo
                // PEM the tests write; any other object fails the cast.
                var key = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)pr.ReadObject();
                var rsaParams = DotNetUtilities.ToRSAParameters(key);

                RSACryptoServiceProvider csp = new RSACryptoServiceProvider();
                csp.ImportParameters(rsaParams);
                return csp;
            }
        }

    }

    /// <summary>
    /// Reads the configuration on each call, so a password saved just before an RsaEncryption is
    /// built is the one used.
    /// </summary>
    public class PasswordFinder : IPasswordFinder
    {
        /// <summary>
        /// Return password - the configuration's AppSettings "privatepempassword", with which the RSA private key was encrypted (null if not set)
        /// </summary>
        /// <returns></returns>
        public char[] GetPassword()
        {
            return AdviserConfigurationFactory.GetAdviserConfig().AppSettings.TryGet("privatepempassword")?.ToCharArray();
        }
    }
}
