/*
 * Mail helpers that set a message's encodings and hand the message to MailUtility for sending. The
 * overloads without settings rely on whatever MailUtility uses by default; the others pass sender,
 * fallback recipient, SMTP host, credentials and port through unchanged.
 */
using Adviser.NetStd.Library.Utilities;
using System.Net.Mail;
using System.Text;

namespace Adviser.NetStd.Library.Extensions
{
    public static class MailMessageExtension
    {
        /// <summary>
        /// Subject and body get the same encoding; headers and attachments are left as they are.
        /// </summary>
        public static void ToEncoding(this MailMessage message, Encoding encoding)
        {
            message.BodyEncoding = encoding;
            message.SubjectEncoding = encoding;
            return;
        }

        public static void ToUTF8Encoding(this MailMessage message)
        {
            ToEncoding(message, Encoding.UTF8);
        }

        /// <summary>
        /// Encoding.Default is UTF-8 on .NET Core but the system ANSI code page on .NET Framework,
        /// so the result depends on the runtime.
        /// </summary>
        public static void ToDefaultEncoding(this MailMessage message)
        {
            ToEncoding(message, Encoding.Default);
        }

        public static void Send(this MailMessage message)
        {
            MailUtility.SendMessage(message);
        }

        public static void Send(this MailMessage message, string fromEmail, string defaultMailTo, string smtpServer, string smtpUser, string smtpPwd, int smtpPort)
        {
            MailUtility.SendMessage(message, fromEmail, defaultMailTo, smtpServer, smtpUser, smtpPwd, smtpPort);
        }

        /// <summary>
        /// Returns nothing, so whatever MailUtility.SendMessageAsync hands back is not passed on to
        /// the caller.
        /// </summary>
        public static void SendAsync(this MailMessage message)
        {
            MailUtility.SendMessageAsync(message);
        }

        public static void SendAsync(this MailMessage message, string fromEmail, string defaultMailTo, string smtpServer, string smtpUser, string smtpPwd, int smtpPort)
        {
            MailUtility.SendMessageAsync(message, fromEmail, defaultMailTo, smtpServer, smtpUser, smtpPwd, smtpPort);
        }
    }
}
