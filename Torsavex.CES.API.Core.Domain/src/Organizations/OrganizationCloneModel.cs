/*
 * Names the organization version to clone. Neither field is Required, so either may arrive null.
 */
using Torsavex.CES.API.Core.Domain.Models;


namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationCloneModel : UserRequester
    {
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
    }
}
