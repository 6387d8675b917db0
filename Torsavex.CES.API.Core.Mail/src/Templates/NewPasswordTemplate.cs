/*
 * Fills the new-password template with an HTML-encoded title, name, email and password plus the
 * current year, ready to be substituted into its file.
 */
using System;
using System.Net;


namespace Torsavex.CES.API.Core.Mail.Templates
{
    public class NewPasswordTemplate : TemplateBase
    {
        public NewPasswordTemplate(string title, string toName, string email, string pwd)
            : base("NewPasswordTemplate")
        {
            Fields.Add("Title", WebUtility.HtmlEncode(title));
            Fields.Add("Name", WebUtility.HtmlEncode(toName));
            Fields.Add("Email", WebUtility.HtmlEncode(email));
            Fields.Add("Password", WebUtility.HtmlEncode(pwd));
            Fields.Add("Year", DateTime.Now.Year);
        }
    }
}
