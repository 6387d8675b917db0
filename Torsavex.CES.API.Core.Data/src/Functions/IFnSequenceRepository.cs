/*
 * Repository contract for FnSequence that adds an asynchronous call returning the next integer for
 * a given key.
 */
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces;

namespace Torsavex.CES.API.Core.Data.Functions
{
    public interface IFnSequenceRepository : IRepository<FnSequence>
    {
        Task<int> GetNextValueAsync(string Key);
    }

}
