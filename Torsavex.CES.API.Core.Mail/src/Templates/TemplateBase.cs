/*
 * Reads an HTML file named after the template from Templates/Html under the application base
 * directory when the object is built. BindParameters later replaces the *|Key|* placeholders in it
 * with field values. Subclasses pass the file name without its extension and add fields and
 * attachments in their own constructors, after the file has been read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;


namespace Torsavex.CES.API.Core.Mail.Templates
{
    public abstract class TemplateBase : ITemplate
    {
        #region Variables

        private string content;
        private readonly string name;

        #endregion

        #region Class Contructor

        /// <summary>
        /// The collections exist before Load runs; a missing directory or file makes the
        /// constructor throw.
        /// </summary>
        protected TemplateBase(string name)
        {
            this.name = name;
            Fields = new Dictionary<string, object>();
            Attachments = new List<Attachment>();

            Load();
        }

        #endregion

        #region ITemplate Members

        public IDictionary<string, object> Fields { get; set; }

        public string Name => name;

        public string Content
        {
            get => content;
            protected set => content = value;
        }

        #endregion


        #region ITemplate Members

        /// <summary>Executes a load initialization on the template to read the file.</summary>
        protected void Load()
        {
            using (var reader = new StreamReader(Path.Combine(GetPath(), string.Format("{0}.html", Name))))
            {
                content = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Binds the parameters to the template and get the resulting email body content.
        /// </summary>
        public void BindParameters()
        {
            // Each field in turn replaces every occurrence of its placeholder; for example,
            // Title=Hello turns *|Title|* into Hello. The content is overwritten, so a second call
            // finds nothing left to replace, and a null field value throws.
            content = this.Fields.Aggregate(content, (current, parameter) => current.Replace(string.Format("*|{0}|*", parameter.Key), parameter.Value.ToString()));
        }

        #endregion

        public IList<Attachment> Attachments { get; set; }

        public void AddAttachment(dynamic attachment)
        {
            // Recreates the list if the public setter left it null.
            if (Attachments == null) Attachments = new List<Attachment>();

            // The dynamic argument must expose Data as Base64 text plus Name and Mime; missing
            // members fail at run time, and invalid Base64 throws FormatException.
            Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(Convert.FromBase64String(attachment.Data)), attachment.Name, attachment.Mime));
        }

        public void AddAttachment(byte[] byteArray, string name, string mimeType)
        {
            if (Attachments == null) Attachments = new List<Attachment>();

            Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(byteArray), name, mimeType));
        }

        #region Methods

        private string GetPath()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Html");
            if (!Directory.Exists(path)) throw new DirectoryNotFoundException("The path " + path + " not found.");
            return path;
        }

        #endregion


    }
}
