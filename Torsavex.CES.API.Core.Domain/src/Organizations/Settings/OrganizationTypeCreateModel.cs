using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// A new organization type with its level, parent type and texts in every language.
    /// </summary>
    public class OrganizationTypeCreateModel : UserRequester
    {
        public int OrganizationLevel { get; set; }
        public int? ParentOrganizationTypeId { get; set; }
        [Required]
        [MinLength(1)]
        [LanguageArray(true)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
