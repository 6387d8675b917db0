/*
 * The contract Mail relies on: a field dictionary, content bound by BindParameters, and
 * attachments.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace Torsavex.CES.API.Core.Mail.Templates
{
    public interface ITemplate
    {
        string Name { get; }
        IDictionary<string, object> Fields { get; set; }
        string Content { get; }
        void BindParameters();
        IList<Attachment> Attachments { get; set; }
    }
}
