using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Changes to an organization type.
    /// </summary>
    public class OrganizationTypeUpdateModel : UserRequester
    {
        [Required]
        public int? OrganizationTypeId { get; set; }
        public int OrganizationLevel { get; set; }
        public int? ParentOrganizationTypeId { get; set; }
        [LanguageArray(false)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
