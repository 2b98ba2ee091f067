using System;
using System.Net;
using System.Net.Mail;
using System.Threading;
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Enum;
using Adviser.NetStd.Library.Factory;

namespace Adviser.NetStd.Library.Utilities
{
    internal static class MailUtility
    {
        /// <summary>
        /// Send email via network
        /// </summary>
        /// <param name="message">Infos}</param>
        /// <returns></returns>
        public static void SendMessageAsync(MailMessage message)
        {
            ThreadStart starter = delegate { CoreSendMessage(message); };

            var newTaskExecution = new Thread(starter);
            newTaskExecution.IsBackground = true;
            newTaskExecution.Start();
        }

        /// <summary>
        /// Send email via network
        /// </summary>
        /// <param name="message"></param>
        /// <param name="fromEmail"></param>
        /// <param name="defaultMailTo"></param>
        /// <param name="smtpServer"></param>
        /// <param name="smtpUser"></param>
        /// <param name="smtpPwd"></param>
        /// <param name="smtpPort"></param>
        public static void SendMessageAsync(MailMessage message,
            string fromEmail,
            string defaultMailTo,
            string smtpServer,
            string smtpUser,
            string smtpPwd,
            int smtpPort)
        {
            ThreadStart starter = delegate { CoreSendMessage(message,fromEmail, defaultMailTo, smtpServer, smtpUser, smtpPwd, smtpPort); };

            var newTaskExecution = new Thread(starter);
            newTaskExecution.IsBackground = true;
            newTaskExecution.Start();
        }
        /// <summary>
        /// Send email via network
        /// </summary>
        /// <param name="message">Infos}</param>
        /// <returns></returns>
        public static SystemStatus SendMessage(MailMessage message)
        {
           return CoreSendMessage(message);
        }
        /// <summary>
        /// Send email via network
        /// </summary>
        /// <param name="message"></param>
        /// <param name="fromEmail"></param>
        /// <param name="defaultMailTo"></param>
        /// <param name="smtpServer"></param>
        /// <param name="smtpUser"></param>
        /// <param name="smtpPwd"></param>
        /// <param name="smtpPort"></param>
        public static SystemStatus SendMessage(MailMessage message,
            string fromEmail,
            string defaultMailTo,
            string smtpServer,
            string smtpUser,
            string smtpPwd,
            int smtpPort)
        {
            return CoreSendMessage(message, fromEmail, defaultMailTo, smtpServer, smtpUser, smtpPwd, smtpPort);
        }


        private static SystemStatus CoreSendMessage(MailMessage message)
        {
            var config = AdviserConfigurationFactory.GetAdviserConfig();
            return CoreSendMessage(message, config.DefaultMailMessageFrom,
                config.DefaultMailMessageTo, config.SmtpServer, config.SmtpUser, config.SmtpPassword, config.SmtpPort);
        }

        private static SystemStatus CoreSendMessage(MailMessage message,
            string fromEmail,
            string defaultMailTo,
            string smtpServer,
            string smtpUser,
            string smtpPwd,
            int smtpPort)
        {
            var sStatus = SystemStatus.SystemError;
            var i = 0;
            while (i++ < 5)
            {
                var isSended = false;
                try
                {
                    if (message.From == null)
                        message.From = new MailAddress(fromEmail);
                    if (message.To == null || message.To.Count == 0)
                        message.To.Add(defaultMailTo);

                    SmtpClient smtp = new SmtpClient(smtpServer, smtpPort);
                    if (!string.IsNullOrEmpty(smtpUser))
                    {
                        smtp.EnableSsl = true;
                        smtp.UseDefaultCredentials = false;
                        smtp.Credentials = new NetworkCredential(smtpUser, smtpPwd);
                    }
                    else
                        smtp.UseDefaultCredentials = true;

                    smtp.Send(message);
                    isSended = true;
                    Console.WriteLine("Envoi mail OK");
                }
                catch (Exception ex)
                {
                    Logger.Log((ex));
                    Console.WriteLine(ex.ToString());
                }

                // verification si mail envoyé
                if(isSended)
                {
                    sStatus = SystemStatus.Success;
                    message = null;
                    break;
                }
                Thread.Sleep(1000);
            }

            return sStatus;
        }
    }

}
