using System.Collections.Generic;

namespace Adviser.NetStd.Library
{
    public class AdviserConfiguration
    {
        /// <summary>
        ///  Connexion string
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Automatically create database
        /// </summary>
        public bool AutoCreateDataBase { get; set; } = true;

        /// <summary>
        /// General application settings
        /// </summary>
        public Dictionary<string, string> AppSettings { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Default MailTo send
        /// </summary>
        public string DefaultMailMessageFrom { get; set; } = "noreply@yourproject.com";

        /// <summary>
        /// Default MailTo destination
        /// </summary>
        public string DefaultMailMessageTo { get; set; } = "noreply@yourproject.com";

        /// <summary>
        /// Smtp Server
        /// </summary>
        public string SmtpServer { get; set; } = string.Empty;

        /// <summary>
        /// Smtp User
        /// </summary>
        public string SmtpUser { get; set; }=string.Empty;

        /// <summary>
        /// Smtp password
        /// </summary>
        public string SmtpPassword { get; set; } = string.Empty;

        /// <summary>
        /// Smtp port
        /// </summary>
        public int SmtpPort { get; set; } = 587;
    }
}
