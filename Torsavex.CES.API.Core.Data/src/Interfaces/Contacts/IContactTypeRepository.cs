/*
 * Adds no members; exposes the generic IRepository operations for ContactType.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;

namespace Torsavex.CES.API.Core.Data.Interfaces.Contacts;

public interface IContactTypeRepository : IRepository<ContactType>
{
}
