/*
 * Wraps four timer job stored procedures and passes the job id and machine name strings as VarChar
 * parameters. RegisterJobAsync and ClearAsync await the call and ignore any rows. LockAsync and
 * UnlockAsync return the Locked flag of the first SpTimerJob row the procedure yields, so callers
 * learn the lock state the procedure reports after the call.
 */
#region

using System.Linq;
using System.Threading.Tasks;
using MySqlConnector;

#endregion

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// SpTimerJob Repository implementation
    /// </summary>
    public class SpTimerJobRepository : Repositories.Repository<SpTimerJob>, ISpTimerJobRepository
    {
        public SpTimerJobRepository(Context dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Returns no result; any rows the procedure yields are discarded.
        /// </summary>
        public async Task RegisterJobAsync(string JobId)
        {
            var p0 = new MySqlParameter { ParameterName = "@Timer_Job_Id", MySqlDbType = MySqlDbType.VarChar, Value = JobId };

            var query = "CALL Register_Timer_Job(@Timer_Job_Id) ";
            await CallProcedure(query, p0);
        }

        /// <summary>
        /// Returns the first row's Locked value, so the procedure must return a row. The machine
        /// name is sent to the procedure along with the job id.
        /// </summary>
        public async Task<bool> LockAsync(string JobId, string MachineName)
        {
            var p0 = new MySqlParameter { ParameterName = "@Timer_Job_Id", MySqlDbType = MySqlDbType.VarChar, Value = JobId };
            var p1 = new MySqlParameter { ParameterName = "@Machine_Name", MySqlDbType = MySqlDbType.VarChar, Value = MachineName };

            var query = "CALL Lock_Timer_Job(@Timer_Job_Id, @Machine_Name) ";
            return (await CallProcedure(query, p0, p1)).FirstOrDefault().Locked;
        }

        /// <summary>
        /// Reads its result the same way as LockAsync: the Locked flag of the first returned row.
        /// </summary>
        public async Task<bool> UnlockAsync(string JobId, string MachineName)
        {
            var p0 = new MySqlParameter { ParameterName = "@Timer_Job_Id", MySqlDbType = MySqlDbType.VarChar, Value = JobId };
            var p1 = new MySqlParameter { ParameterName = "@Machine_Name", MySqlDbType = MySqlDbType.VarChar, Value = MachineName };

            var query = "CALL Unlock_Timer_Job(@Timer_Job_Id, @Machine_Name)";
            return (await CallProcedure(query, p0, p1)).FirstOrDefault().Locked;
        }

        /// <summary>
        /// Takes only a machine name, with no job id, and returns nothing.
        /// </summary>
        public async Task ClearAsync(string MachineName)
        {
            var p0 = new MySqlParameter { ParameterName = "@Machine_Name", MySqlDbType = MySqlDbType.VarChar, Value = MachineName };

            var query = "CALL Clear_Jobs(@Machine_Name)";
            await CallProcedure(query, p0);
        }
    }
}
