// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.EmailHelper).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class EmailHelper
    {
        private static readonly object _clientConfiguration = new object();

        private readonly ISmartApp _smartApp;

        public EmailHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public bool SendEmail(EmailConfiguration configuration, List<string> to, List<string> cc, string subject, string body, bool isHtml = true, Attachment[] attachments = null)
        {
            if (configuration == null || configuration.Method != Core.Enums.Enums.EmailMethod.Smtp)
            {
                _smartApp?.Logger.Error("E-mail not sent: no SMTP configuration.");
                return false;
            }
            try
            {
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress(configuration.Account, configuration.DisplayName ?? configuration.Account);
                    AddAddresses(message.To, to);
                    AddAddresses(message.CC, cc);
                    message.Subject = subject;
                    message.Body = body;
                    message.IsBodyHtml = isHtml;
                    foreach (Attachment attachment in attachments ?? new Attachment[0])
                    {
                        if (attachment != null)
                        {
                            message.Attachments.Add(attachment);
                        }
                    }
                    using (SmtpClient client = CreateClient(configuration))
                    {
                        client.Send(message);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _smartApp?.Logger.Error(ex);
                return false;
            }
        }

        public static SmtpClient CreateClient(EmailConfiguration configuration)
        {
            if (configuration.ForceTls)
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            SmtpClient client;
            lock (_clientConfiguration)
            {
                client = new SmtpClient(configuration.Host, configuration.Port);
            }
            client.EnableSsl = configuration.EnableSsl || configuration.ForceTls;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            if (!string.IsNullOrEmpty(configuration.UserName))
            {
                client.Credentials = new NetworkCredential(configuration.UserName, configuration.Password);
            }
            return client;
        }

        private static void AddAddresses(MailAddressCollection collection, List<string> addresses)
        {
            foreach (string address in addresses ?? new List<string>())
            {
                foreach (string part in (address ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    collection.Add(part.Trim());
                }
            }
        }
    }
}
