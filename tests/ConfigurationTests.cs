/*
 * Tests of the JSON configuration factory and of RsaEncryption, which takes its PEM paths and
 * password from that configuration. Both rely on the shared static configuration file, so they run
 * in the "Static state" collection and never in parallel with other classes in it. SavePemPaths
 * builds a fresh 2048-bit key pair in a temporary folder and points the configuration at it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Adviser.NetStd.Library.Factory;
using Adviser.NetStd.Library.Utilities;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    [Collection("Static state")]
    public class ConfigurationTests
    {
        [Fact]
        public void WritesDefaultsBesideTheProgramAndSavesChanges()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Adviser-Configuration.json");
            // Deleting the file forces GetAdviserConfig to write the defaults, which the next
            // asserts check.
            File.Delete(path);

            var config = AdviserConfigurationFactory.GetAdviserConfig();
            Assert.True(File.Exists(path));
            Assert.Equal(587, config.SmtpPort);
            Assert.Equal("noreply@yourproject.com", config.DefaultMailMessageTo);

            config.SmtpServer = "smtp.example.org";
            config.AppSettings["color"] = "blue";
            // Saving and then reloading shows that both fixed settings and AppSettings entries
            // survive the round trip.
            AdviserConfigurationFactory.SaveAdviserConfig(config);
            var reloaded = AdviserConfigurationFactory.GetAdviserConfig();
            Assert.Equal("smtp.example.org", reloaded.SmtpServer);
            Assert.Equal("blue", reloaded.AppSettings["color"]);

            var folder = Directory.CreateTempSubdirectory().FullName;
            // On Linux, LocalApplicationData resolves from XDG_DATA_HOME, so pointing it at a
            // temporary folder shows where the file lands after SetSpecialFolder switches
            // location.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            AdviserConfigurationFactory.SetSpecialFolder(Environment.SpecialFolder.LocalApplicationData);
            // A new location starts from defaults, so the server set above is absent here.
            Assert.Equal(string.Empty, AdviserConfigurationFactory.GetAdviserConfig().SmtpServer);
            Assert.True(File.Exists(Path.Combine(folder, "Adviser-Configuration.json")));
        }

        [Fact]
        public void RsaRoundTripsWithThePemFilesOfTheConfiguration()
        {
            var (publicPath, _) = SavePemPaths();
            var rsa = new RsaEncryption();

            var cipher = rsa.Encrypt("a secret");
            Assert.NotEqual("a secret", cipher);
            Assert.Equal("a secret", rsa.Decrypt(cipher));
            Assert.Equal(File.ReadAllText(publicPath), rsa.GetPublicKey());
        }

        [Fact]
        public void RsaReadsAPrivateKeyEncryptedWithThePasswordOfTheConfiguration()
        {
            SavePemPaths("my password");
            var rsa = new RsaEncryption();

            Assert.Equal("a secret", rsa.Decrypt(rsa.Encrypt("a secret")));
        }

        [Fact]
        public void RsaThrowsOnAMissingPemFile()
        {
            var (_, privatePath) = SavePemPaths();
            File.Delete(privatePath);
            Assert.Throws<ArgumentException>(() => new RsaEncryption());
        }

        static (string, string) SavePemPaths(string password = null)
        {
            using var key = RSA.Create(2048);
            var folder = Directory.CreateTempSubdirectory().FullName;
            var publicPath = Path.Combine(folder, "public.pem");
            var privatePath = Path.Combine(folder, "private.pem");
            File.WriteAllText(publicPath, key.ExportSubjectPublicKeyInfoPem());
            File.WriteAllText(privatePath, key.ExportRSAPrivateKeyPem());
            // Overwrites the plain PEM just written with an AES-128-CBC encrypted PEM of the same
            // private key.
            if (password != null)
            {
                using var writer = new StreamWriter(privatePath);
                new PemWriter(writer).WriteObject(new MiscPemGenerator(
                    DotNetUtilities.GetRsaKeyPair(key.ExportParameters(true)).Private, "AES-128-CBC", password.ToCharArray(), new SecureRandom()));
            }

            var config = AdviserConfigurationFactory.GetAdviserConfig();
            config.AppSettings["publicpempath"] = publicPath;
            config.AppSettings["privatepempath"] = privatePath;
            // Null when no password is given, so a password saved by an earlier test is not
            // carried over.
            config.AppSettings["privatepempassword"] = password;
            AdviserConfigurationFactory.SaveAdviserConfig(config);
            return (publicPath, privatePath);
        }
    }
}
