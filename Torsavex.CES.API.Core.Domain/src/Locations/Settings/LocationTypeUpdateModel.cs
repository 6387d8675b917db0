using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// Changes to the texts of a location type.
    /// </summary>
    public class LocationTypeUpdateModel : UserRequester
    {
        [Required]
        public int? LocationTypeId { get; set; }
        [LanguageArray(false)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
