/*
 * Calls the organization count procedure and reduces its result set to one integer, taken from the
 * first row.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MySqlConnector;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// SpReport Repository implementation
    /// </summary>
    public class SpReportRepository : Repositories.Repository<SpReport>, ISpReportRepository
    {
        public SpReportRepository(Context dbContext) : base(dbContext)
        {
        }

        public async Task<int> OrganizationCountAsync(int? OrganizationId, int? OrganizationVersion)
        {
            // A null id or version becomes DBNull.Value, so the procedure gets SQL NULL for that
            // argument.
            var p0 = new MySqlParameter { ParameterName = "@Organization_Id", MySqlDbType = MySqlDbType.Int32, Value = OrganizationId.HasValue ? OrganizationId : DBNull.Value };
            var p1 = new MySqlParameter { ParameterName = "@Organization_Version", MySqlDbType = MySqlDbType.Int32, Value = OrganizationVersion.HasValue ? OrganizationVersion : DBNull.Value };

            var query = "CALL ReportOrganizationCount(@Organization_Id, @Organization_Version)";
            // Only the first returned row is read. The method expects at least one row, since it
            // reads Count straight off FirstOrDefault.
            return (await CallProcedure(query, p0, p1)).FirstOrDefault().Count;
        }
    }
}
