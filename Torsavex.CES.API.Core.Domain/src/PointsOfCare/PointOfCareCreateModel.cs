using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    /// <summary>
    /// Request to create a point of care under an organization version.
    /// </summary>
    public class PointOfCareCreateModel : UserRequester
    {
        /// <summary>
        /// Starts null, so a request that omits it yields null and not an empty list. A request
        /// must hold one text in each language.
        /// </summary>
        [LanguageArray(true)]
        public IEnumerable<PointOfCareTextsModel> Texts { get; set; } = null;

        public IdVersion Organization { get; set; }

        public DateTime? StartDate { get; set; }
    }
}
