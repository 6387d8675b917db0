using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// Timer job registration and locking through the timer job procedures.
    /// </summary>
    public interface ISpTimerJobRepository : IRepository<SpTimerJob>
    {
        Task RegisterJobAsync(string JobId);

        Task<bool> LockAsync(string JobId, string MachineName);

        Task<bool> UnlockAsync(string JobId, string MachineName);

        Task ClearAsync(string MachineName);
    }
}
