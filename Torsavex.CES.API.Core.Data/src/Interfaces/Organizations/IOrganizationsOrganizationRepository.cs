/*
 * Adds no members; exposes the generic IRepository operations for OrganizationsOrganization.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;

namespace Torsavex.CES.API.Core.Data.Interfaces.Organizations;

public interface IOrganizationsOrganizationRepository : IRepository<OrganizationsOrganization>
{
}
