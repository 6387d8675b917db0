using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Creation takes only texts, organization and start date; the other fields are set through LocationUpdateModel.
    /// </summary>
    public class LocationCreateModel : UserRequester
    {
        [Required]
        [LanguageArray(true)]
        public IEnumerable<LocationTextsModel> Texts { get; set; }
        public IdVersion Organization { get; set; }
        public DateTime? StartDate { get; set; }
    }
}
