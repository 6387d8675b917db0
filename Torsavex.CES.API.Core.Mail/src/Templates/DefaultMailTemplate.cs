/*
 * Prepares the general notification template: the title and sender name are HTML-encoded, the body
 * goes in as raw HTML, the year is added, and the attachments are converted.
 */
using System;
using System.Collections;
using System.Net;
using Torsavex.CES.API.Core.Logger;

namespace Torsavex.CES.API.Core.Mail.Templates
{
    public class DefaultMailTemplate : TemplateBase
    {
        public DefaultMailTemplate(string title, string fromName, string body, object attachments)
            : base("DefaultMailTemplate")
        {
            Fields.Add("Title", WebUtility.HtmlEncode(title));
            Fields.Add("From", WebUtility.HtmlEncode(fromName));
            Fields.Add("Body", body);
            Fields.Add("Year", DateTime.Now.Year);

            try
            {
                if (attachments != null)
                {
                    // Attachments must be enumerable; a cast or conversion failure is logged and
                    // swallowed, leaving the attachments added before the failure.
                    foreach (var attachment in (IEnumerable)attachments)
                    {
                        AddAttachment(attachment);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.OnError(ex);
            }
        }
    }
}
