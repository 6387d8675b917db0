/*
 * Updates a relation type. Only the id is Required. Texts has no Required and takes
 * LanguageArray(false), whereas the create model uses LanguageArray(true).
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeUpdateModel : UserRequester
    {
        [Required]
        public int? OrganizationRelatedTypeId { get; set; }

        [LanguageArray(false)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
