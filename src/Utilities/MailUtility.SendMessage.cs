using System;
using System.Net;
using System.Net.Mail;
using System.Threading;
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Enum;
using Adviser.NetStd.Library.Factory;

namespace Adviser.NetStd.Library.Utilities
{
    internal static partial class MailUtility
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

    }

}
