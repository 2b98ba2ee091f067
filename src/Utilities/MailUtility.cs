/*
 * Sends a MailMessage over SMTP and retries on failure. The one-argument CoreSendMessage reads
 * sender, recipient and SMTP settings from the current AdviserConfiguration and passes them to the
 * full overload. That overload fills a missing sender or recipient, tries up to five times with a
 * one-second pause after each failure, logs each error, and returns Success on the first send that
 * succeeds or SystemError if all five fail.
 */
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Enum;
using Adviser.NetStd.Library.Factory;
using System;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace Adviser.NetStd.Library.Utilities
{
    internal static partial class MailUtility
    {
        private static SystemStatus CoreSendMessage(MailMessage message)
        {
            // Settings are read on each call, so configuration changes apply to the next mail.
            var configuration = AdviserConfigurationFactory.GetAdviserConfig();
            return CoreSendMessage(message,
                configuration.DefaultMailMessageFrom,
                configuration.DefaultMailMessageTo,
                configuration.SmtpServer,
                configuration.SmtpUser,
                configuration.SmtpPassword,
                configuration.SmtpPort);
        }

        private static SystemStatus CoreSendMessage(MailMessage message, string fromEmail, string defaultMailTo, string smtpServer, string smtpUser, string smtpPwd, int smtpPort)
        {
            // Stays SystemError unless one attempt succeeds.
            SystemStatus result = SystemStatus.SystemError;

            // Send in all case.
            for (int i = 0; i++ < 5;)
            {
                bool sendOk = false;
                try
                {
                    // Only missing addresses are filled; addresses set by the caller are kept.
                    if (message.From == null)
                        message.From = new MailAddress(fromEmail);
                    if (message.To == null || message.To.Count == 0)
                        message.To.Add(defaultMailTo);
                    using (SmtpClient sm = new SmtpClient(smtpServer, smtpPort))
                    {
                        // A user name turns on SSL and explicit credentials; without one, default
                        // credentials are used.
                        if (!string.IsNullOrEmpty(smtpUser))
                        {
                            sm.EnableSsl = true;
                            sm.UseDefaultCredentials = false;
                            sm.Credentials = new NetworkCredential(smtpUser, smtpPwd);
                        }
                        else
                        {
                            sm.UseDefaultCredentials = true;
                        }

                        sm.Send(message);
                    }
                    sendOk = true;
                    Logger.Log("Envoi mail OK");
                }
                catch (Exception ex)
                {
                    // A failed attempt is logged and, below, retried after a one-second pause.
                    Logger.Log(ex);
                }

                if (sendOk)
                {
                    result = SystemStatus.Success;
                    message = null;
                    break;
                }
                else
                    Thread.Sleep(1000);
            }

            return result;
        }
    }
}
