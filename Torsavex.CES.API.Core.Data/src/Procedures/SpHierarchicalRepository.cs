/*
 * Runs the two hierarchy stored procedures and returns their rows as SpHierarchical lists. Both
 * methods build the same two Int32 parameters and differ only in the procedure name they pass to
 * the inherited CallProcedure helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MySqlConnector;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// SpHierarchical Repository implementation
    /// </summary>
    public class SpHierarchicalRepository : Repositories.Repository<SpHierarchical>, ISpHierarchicalRepository
    {
        public SpHierarchicalRepository(Context dbContext) : base(dbContext)
        {
        }

        public async Task<List<SpHierarchical>> GetTreeViewAsync(int? OrganizationId, int? OrganizationVersion)
        {
            // A null argument is sent as DBNull.Value, so the procedure receives SQL NULL. For
            // example, (12, null) passes 12 and NULL.
            var p0 = new MySqlParameter { ParameterName = "@Organization_Id", MySqlDbType = MySqlDbType.Int32, Value = OrganizationId.HasValue ? OrganizationId : DBNull.Value };
            var p1 = new MySqlParameter { ParameterName = "@Organization_Version", MySqlDbType = MySqlDbType.Int32, Value = OrganizationVersion.HasValue ? OrganizationVersion : DBNull.Value };

            // The placeholder names in the CALL text must match the ParameterName values above for
            // MySqlConnector to bind them.
            var query = "CALL GetTreeView(@Organization_Id, @Organization_Version)";
            return await CallProcedure(query, p0, p1);
        }

        /// <summary>
        /// Parameters are handled the same way as in GetTreeViewAsync; only the called procedure
        /// differs.
        /// </summary>
        public async Task<List<SpHierarchical>> GetReverseTreeViewAsync(int? OrganizationId, int? OrganizationVersion)
        {
            var p0 = new MySqlParameter { ParameterName = "@Organization_Id", MySqlDbType = MySqlDbType.Int32, Value = OrganizationId.HasValue ? OrganizationId : DBNull.Value };
            var p1 = new MySqlParameter { ParameterName = "@Organization_Version", MySqlDbType = MySqlDbType.Int32, Value = OrganizationVersion.HasValue ? OrganizationVersion : DBNull.Value };

            var query = "CALL GetReverseTreeView(@Organization_Id, @Organization_Version)";
            return await CallProcedure(query, p0, p1);
        }
    }
}
