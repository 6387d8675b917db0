/*
 * Point-of-care search filters on top of BaseSearch.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;


namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareSearchModel : BaseSearch
    {
        public string Code { get; set; }

        public List<int?> ChannelTypeIds { get; set; }

        public string Abreviation { get; set; }

        public string Name { get; set; }

        public IdVersion Organization { get; set; }

        public List<int> RecordStateIds { get; set; }

        /// <summary>
        /// Active starts true, so a search that omits it carries true. A client must send null
        /// explicitly to leave it unset.
        /// </summary>
        public bool? Active { get; set; } = true; 
    }
}
