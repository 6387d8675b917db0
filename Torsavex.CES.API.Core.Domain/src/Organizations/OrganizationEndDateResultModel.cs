/*
 * Result row giving an organization's id and version, its parent, code and name, and an end date
 * that may be null.
 */
using System;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationEndDateResultModel
    {
        public IdVersion IdVersion { get; set; }

        public IdVersion ParentIdVersion { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
