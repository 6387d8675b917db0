/*
 * Builds HTML emails from templates and sends them over SMTP, using settings held in the static
 * MailSettings. MailSender picks a template and fills a Mail. Mail.Send checks the enable flag and
 * the required fields, binds the template fields into its content, and copies the recipients and
 * attachments. It then configures SmtpClient and the process-wide security protocol, and starts
 * the send on a background thread. Results arrive later in the completion handler, which only logs
 * them. MailSettings must be configured before any send, because every SMTP parameter and the
 * sender address come from it.
 */
using System;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Mail.Templates;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace Torsavex.CES.API.Core.Mail
{
    /// <summary>
    /// One outgoing message built around a template. The template supplies the body, fields and
    /// attachments, while the caller sets To, Subject and optional copies.
    /// </summary>
    public class Mail
    {
        private readonly ITemplate _template;

        public ITemplate Template => _template;

        public string From { get; set; }

        public string To { get; set; }

        public List<string> Bcc { get; set; }

        public List<string> CC { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// Before Send this is the raw file text with its *|Key|* placeholders; after Send it is
        /// the bound text, because binding overwrites the template's content.
        /// </summary>
        public string Body => _template.Content;

        /// <summary>
        /// Assigned only during Send, from the template, so it is null until then.
        /// </summary>
        public IDictionary<string, object> Fields { get; private set; }

        public Mail(ITemplate template)
        {
            _template = template;
            // The lists start empty so Send can enumerate them directly; assigning null to Bcc or
            // CC makes the Any() call in Send throw.
            Bcc = new List<string>();
            CC = new List<string>();
        }

        public void Send()
        {
            // When mail is disabled the call returns silently, with no validation, no binding and
            // no log entry.
            if (!MailSettings.Enable) return;

            if (string.IsNullOrEmpty(To))
            {
                throw new ArgumentNullException(nameof(To));
            }

            if (string.IsNullOrEmpty(Subject))
            {
                throw new ArgumentNullException(nameof(Subject));
            }

            // Set the From
            From = MailSettings.From;

            // Also overwrites any From the caller set. The sender becomes the configured
            // application name followed by the configured address in angle brackets.
            var mailMessage = new MailMessage(string.Format("{0} <{1}>", MailSettings.ApplicationName, From), To)
            {
                IsBodyHtml = true,
                Subject = Subject
            };

            // Binding must happen before the body is read, or the placeholders would be sent
            // unreplaced; it throws when the template has no field dictionary.
            SetParameters();

            // Set the body
            mailMessage.Body = _template.Content;

            // Set the Bcc
            if (Bcc.Any())
            {
                foreach (var bcc in Bcc)
                {
                    mailMessage.Bcc.Add(bcc);
                }
            }

            // Set the CC
            if (CC.Any())
            {
                foreach (var cc in CC)
                {
                    mailMessage.CC.Add(cc);
                }
            }

            // Set the attachments
            if (_template.Attachments != null)
            {
                // The Attachment objects and their streams are shared with the template instance.
                foreach (var attachment in _template.Attachments)
                {
                    mailMessage.Attachments.Add(attachment);
                }
            }

            // The timeout is in milliseconds, and explicit credentials from the settings are
            // always used instead of the default ones.
            var client = new SmtpClient
            {
                Host = MailSettings.Host,
                Port = MailSettings.Port,
                EnableSsl = MailSettings.EnableSsl,
                UseDefaultCredentials = false,
                Credentials = new NetworkCredential(MailSettings.Username, MailSettings.Password),
                Timeout = 3000,
            };

            // Maps the setting to a protocol: 1 Ssl3, 2 Tls, 3 Tls11, 4 Tls12, zero or negative
            // SystemDefault; values above 4 leave the current value. ServicePointManager is
            // process-wide, so the choice also affects other connections.
            switch (MailSettings.TLSVersion)
            {
                case 1:
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                        break;
                    }
                case 2:
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        break;
                    }
                case 3:
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                        break;
                    }
                case 4:
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        break;
                    }
                case <= 0:
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                        break;
                    }
            }

            // The handler is attached before the send starts, so errors and cancellations reach
            // the log.
            client.SendCompleted += smtpClient_SendCompleted;

            // Send the email asynchronously
            var mailthread = new Thread(() =>
            {
                // The new GUID string travels only as the event's UserState, and the handler never
                // reads it.
                client.SendAsync(mailMessage, Guid.NewGuid().ToString());
            })
            {
                IsBackground = true
            };

            mailthread.Start();
            // This entry is written once the thread starts, not when delivery succeeds; failures
            // show up later through the completion handler.
            Log.OnInfo($"Mail Send - Subject[{mailMessage.Subject}] - TO[{To}]");
        }

        /// <summary>
        /// Copies the template's field dictionary to Fields and substitutes it into the content; a
        /// null dictionary throws ArgumentNullException with the parameter name Parameters.
        /// </summary>
        private void SetParameters()
        {
            Fields = _template.Fields;
            if (Fields == null)
            {
                throw new ArgumentNullException("Parameters");
            }

            _template.BindParameters();
        }

        private void smtpClient_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Both checks run independently, so an event that is cancelled and also carries an
            // error logs two entries.
            if (e.Cancelled)
            {
                Log.OnError("Cancelled e-mail.");
            }

            if (e.Error != null)
            {
                Log.OnError(e.Error);
            }
        }
    }

    /// <summary>
    /// Each call builds a template and a Mail and sends at once.
    /// </summary>
    public class MailSender : IMailSender
    {
        public void SendDefaultMail(string email, string fromName, string title, string body, object attachments = null)
        {
            // Wraps the single address in a list so that both overloads share the Bcc path.
            SendDefaultMail(new List<string>() { email }, fromName, title, body, attachments);
        }

        public void SendDefaultMail(List<string> emailList, string fromName, string title, string body, object attachments = null)
        {
            var template = new DefaultMailTemplate(title, fromName, body, attachments);
            // The visible recipient is the configured sender address and the real recipients go in
            // Bcc, so they do not see one another.
            var mail = new Mail(template)
            {
                To = MailSettings.From,
                Bcc = emailList,
                Subject = $"[{MailSettings.ApplicationName}] Notificação de {fromName}"
            };
            mail.Send();
        }

        public void SendNewPassword(string email, string toName, string title, string pwd)
        {
            var template = new NewPasswordTemplate(title, toName, email, pwd);
            // The recipient goes directly in To, with no Bcc or CC.
            var mail = new Mail(template)
            {
                To = email,
                Subject = $"[{MailSettings.ApplicationName}] Nova palavra-passe"
            };
            mail.Send();
        }
    }

    /// <summary>
    /// Process-wide values read on every Mail.Send. The setters are internal, so outside this
    /// assembly the values can only be set through Config.
    /// </summary>
    public static class MailSettings
    {
        public static string Host { get; internal set; }
        public static int Port { get; internal set; }
        public static string Username { get; internal set; }
        public static string Password { get; internal set; }
        public static string From { get; internal set; }
        public static bool Enable { get; internal set; }
        public static string ApplicationName { get; internal set; }
        public static bool EnableSsl { get; internal set; }
        public static int TLSVersion { get; internal set; }

        /// <summary>
        /// Reads keys under the MailSettings section. A missing key converts to 0 or false, so an
        /// absent Enable turns mail off and an absent TLSVersion selects the system default;
        /// non-numeric or non-boolean text throws FormatException.
        /// </summary>
        public static void Config(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            Host = configuration["MailSettings:Host"];
            Port = Convert.ToInt32(configuration["MailSettings:Port"]);
            Username = configuration["MailSettings:Username"];
            Password = configuration["MailSettings:Password"];
            ApplicationName = configuration["MailSettings:ApplicationName"];
            From = configuration["MailSettings:From"];
            Enable = Convert.ToBoolean(configuration["MailSettings:Enable"]);
            EnableSsl = Convert.ToBoolean(configuration["MailSettings:EnableSsl"]);
            TLSVersion = Convert.ToInt32(configuration["MailSettings:TLSVersion"]);
        }

        public static void Config(string host, int port, string username, string password, string applicationName, string from, bool enable, bool enabledSsl, int tlsVersion)
        {
            Host = host;
            Port = port;
            Username = username;
            Password = password;
            ApplicationName = applicationName;
            From = from;
            Enable = enable;
            EnableSsl = enabledSsl;
            TLSVersion = tlsVersion;
        }
    }
}
