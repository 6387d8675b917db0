/*
 * Creates an organization relation type from its texts. Required rejects a null list and
 * MinLength(1) rejects an empty one. LanguageArray is given true here.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeCreateModel : UserRequester
    {
        [Required]
        [MinLength(1)]
        [LanguageArray(true)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
