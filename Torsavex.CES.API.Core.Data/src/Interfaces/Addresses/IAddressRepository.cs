/*
 * Adds no members; exposes the generic IRepository operations for Address.
 */
using Torsavex.CES.API.Core.Data.Entities.Addresses;

namespace Torsavex.CES.API.Core.Data.Interfaces.Addresses;

public interface IAddressRepository : IRepository<Address>
{
}
