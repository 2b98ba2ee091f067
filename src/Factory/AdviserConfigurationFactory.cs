/*
 * Loads and saves one JSON configuration file, Adviser-Configuration.json, as an
 * AdviserConfiguration. Both load and save go through GetConfigurationFilePath, which first makes
 * sure the folder and the file exist, writing a serialized default configuration the first time.
 * The folder is a chosen special folder if SetSpecialFolder was called, otherwise one picked from
 * the runtime's framework description. Because the folder setting is static, it must be set before
 * the first load or save to take effect for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Adviser.NetStd.Library.Core;
using Newtonsoft.Json;

namespace Adviser.NetStd.Library.Factory
{
    public static class AdviserConfigurationFactory
    {
        /// <summary>
        /// Null means no special folder was chosen, which sends folder lookup to the runtime-based
        /// branches.
        /// </summary>
        static Environment.SpecialFolder? Specialfolder { get; set; } = null;
        static readonly List<string> Ignors = new List<string>() { "Business", "Persistence" };
        static readonly string ConfigurationFileAdviser = "Adviser-Configuration.json";

        public static void SetSpecialFolder(Environment.SpecialFolder specialFolder)
        {
            Specialfolder = specialFolder;
        }

        public static AdviserConfiguration GetAdviserConfig()
        {
            var configFileName = GetConfigurationFilePath();
            Logger.Log("Config path = " + configFileName);
            // The file is guaranteed to exist at this point because GetConfigurationFilePath
            // creates it when missing.
            var jsonContent = File.ReadAllText(configFileName);
            return JsonConvert.DeserializeObject<AdviserConfiguration>(jsonContent);
        }

        public static void SaveAdviserConfig(AdviserConfiguration config)
        {
            var configFileName = GetConfigurationFilePath();
            // Overwrites the whole file with indented JSON; nothing from the previous content is
            // kept.
            var jsonContent = JsonConvert.SerializeObject(config, Formatting.Indented);
            File.WriteAllText(configFileName, jsonContent);
        }

        static string GetConfigurationFilePath()
        {
            var currentFolder = GetAdviserConfigFolder();
            if (!Directory.Exists(currentFolder))
            {
                Directory.CreateDirectory(currentFolder);
            }
            var configFileName = Path.Combine(currentFolder, ConfigurationFileAdviser);
            // On first use the file is seeded with a default AdviserConfiguration so later reads
            // never hit a missing file.
            if (!File.Exists(configFileName))
            {
                using (StreamWriter sw = File.CreateText(configFileName))
                {
                    sw.WriteLine(JsonConvert.SerializeObject(new AdviserConfiguration()));
                }
            }
            return configFileName;
        }

        private static string GetAdviserConfigFolder()
        {
            if(Specialfolder != null)
            {
                return System.Environment.GetFolderPath(Specialfolder.Value);
            }
            var currentFolder = string.Empty;
            var frameworkDescription = RuntimeInformation.FrameworkDescription;
            Logger.Log(frameworkDescription);
            // Branch order matters: "Mono" is tested first, and ".NET Core" and ".NET Framework"
            // are tested before the bare ".NET" that they also contain. A description like ".NET
            // 6.0.x" matches none of the first three and lands in the last branch.
            if (frameworkDescription.Contains("Mono"))
            {
                // Under Mono the folder comes from this library's own assembly, while under .NET
                // Core it comes from the entry assembly.
                var currentAssembly = Assembly.GetExecutingAssembly();
                currentFolder = Path.GetDirectoryName(currentAssembly.Location);
                Logger.Log("Mono");
            }
            else if (frameworkDescription.Contains(".NET Core"))
            {
                var currentAssembly = Assembly.GetEntryAssembly();
                currentFolder = Path.GetDirectoryName(currentAssembly.Location);
                Logger.Log("Net Core");
            }
            else if (frameworkDescription.Contains(".NET Framework"))
            {
                currentFolder = AppDomain.CurrentDomain.BaseDirectory;
                Logger.Log("Net Framework");
            }
            else if (frameworkDescription.Contains(".NET"))
            {
                currentFolder = AppDomain.CurrentDomain.BaseDirectory;
                Logger.Log("NET");
            }
            // Stays an empty string when the description matches none of the branches.
            return currentFolder;
        }
    }
}
