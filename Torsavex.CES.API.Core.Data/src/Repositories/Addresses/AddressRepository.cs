/*
 * Gives the Address entity a repository by binding the generic Repository base to it, satisfying
 * IAddressRepository without extra members.
 */
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Interfaces.Addresses;

namespace Torsavex.CES.API.Core.Data.Repositories.Addresses
{
    /// <summary>
    /// Address Repository implementation
    /// </summary>
    public class AddressRepository : Repository<Address>, IAddressRepository
    {
        public AddressRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
