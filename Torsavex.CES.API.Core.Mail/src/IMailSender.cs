/*
 * Declares the two sending operations: a notification to one or more recipients with optional
 * attachments, and a new-password message to one recipient.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Mail
{
    public interface IMailSender
    {
        void SendDefaultMail(string email, string fromName, string title, string body, object attachments = null);
        void SendDefaultMail(List<string> emailList, string fromName, string title, string body, object attachments = null);
        void SendNewPassword(string email, string toName, string title, string pwd);
    }
}
