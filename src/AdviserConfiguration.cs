using System.Collections.Generic;

namespace Adviser.NetStd.Library
{
    public class AdviserConfiguration
    {
        public string ConnectionString { get; set; }
        public bool AutoCreateDataBase { get; set; } = true;
        public Dictionary<string, string> AppSettings { get; set; } = new Dictionary<string, string>();
        public string DefaultMailMessageFrom { get; set; } = "noreply@yourproject.com";
        public string DefaultMailMessageTo { get; set; } = "noreply@yourproject.com";
        public string SmtpServer { get; set; } = string.Empty;
        public string SmtpUser { get; set; } = string.Empty;
        public string SmtpPassword { get; set; } = string.Empty;
        public int SmtpPort { get; set; } = 587;
    }
}
