/*
 * One history entry: an organization id and version with its approval date. All three are
 * non-nullable, so unset values read 0 or DateTime.MinValue.
 */
using System;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationGetHistoryResultModel
    {
        public int OrganizationId { get; set; }

        public int OrganizationVersion { get; set; }

        public DateTime OrganizationApprovedDate { get; set; }
    }
}
