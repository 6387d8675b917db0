using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// A location type with its texts in each language.
    /// </summary>
    public class LocationTypeResultModel
    {
        public int LocationTypeId { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }
    }
}
