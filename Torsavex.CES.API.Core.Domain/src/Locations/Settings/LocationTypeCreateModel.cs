using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// A new location type with its texts in every language.
    /// </summary>
    public class LocationTypeCreateModel : UserRequester
    {
        [Required]
        [MinLength(1)]
        [LanguageArray(true)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
