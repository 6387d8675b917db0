/*
 * Attribute holding Portuguese and English labels plus groupId and parentId. The four-argument
 * constructor chains to the two-argument one. GetText returns pt only for exactly "pt", and any
 * other code gets en.
 */
namespace Torsavex.CES.API.Core.Domain.Attributes
{
    public class TextAttribute : Attribute
    {
        public string pt { get; set; }
        public string en { get; set; }
        public int groupId { get; set; }
        public int parentId { get; set; }
        public TextAttribute(string pt, string en, int groupId, int parentId) : this(pt, en)
        {
            this.groupId = groupId;
            this.parentId = parentId;
        }
        public TextAttribute(string pt, string en)
        {
            this.pt = pt;
            this.en = en;
        }

        public string GetText(string lang)
        {
            return lang == "pt" ? pt : en;
        }
    }
}
