/*
 * Per-language document texts: the TextModel base plus abbreviation, legislation, keywords and
 * version comments.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentTextsModel : TextModel
    {
        public string Abreviation { get; set; }
        public string Legislation { get; set; }
        public string Keywords { get; set; }
        public string VersionComments { get; set; }
    }
}
