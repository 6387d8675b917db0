/*
 * Loads tree-view rows by calling one of two stored procedures with typed MySQL parameters: one
 * takes a list of record state type ids, the other a filter date. Both bind the organization id,
 * organization version, level and language the same way. They then hand the command text and
 * parameters to the repository's CallProcedure, whose result is returned as a list of SpTreeView.
 */
using Torsavex.CES.API.Core.Data.Repositories;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    public class SpTreeViewRepository : Repository<SpTreeView>, ISpTreeViewRepository
    {
        #region Constructors

        public SpTreeViewRepository(Context dbContext) : base(dbContext)
        {
        }

        #endregion

        #region Methods

        public async Task<List<SpTreeView>> GetTodayTreeViewAsync(int? OrganizationId, int? OrganizationVersion, int Level, string Language, IList<int> RecordStateTypeIdList)
        {
            // A missing id or version goes to the procedure as SQL NULL via DBNull.Value; a
            // present one is passed as its int value.
            MySqlParameter MySqlParameterOrganization_Id = new() { ParameterName = "@Organization_Id", MySqlDbType = MySqlDbType.Int32, Value = OrganizationId.HasValue ? OrganizationId : DBNull.Value };
            MySqlParameter MySqlParameterOrganization_Version = new() { ParameterName = "@Organization_Version", MySqlDbType = MySqlDbType.Int32, Value = OrganizationVersion.HasValue ? OrganizationVersion : DBNull.Value };
            MySqlParameter MySqlParameterLevel = new() { ParameterName = "@Level", MySqlDbType = MySqlDbType.Int32, Value = Level };
            MySqlParameter MySqlParameterLanguage = new() { ParameterName = "@Language", MySqlDbType = MySqlDbType.VarChar, Value = Language };
            // The procedure gets the ids as one comma-separated string; for example, [1, 3, 5]
            // becomes "1,3,5". An empty list sends an empty string, and a null list makes
            // string.Join throw.
            MySqlParameter MySqlParameterRecord_State_Type_Id_List = new() { ParameterName = "@Record_State_Type_Id_List", MySqlDbType = MySqlDbType.VarChar, Value = string.Join(",", RecordStateTypeIdList) };

            // Each @ name in the CALL text is bound to the parameter with the same ParameterName.
            return await CallProcedure(
                "CALL TodayTreeView(@Organization_Id, @Organization_Version, @Level, @Language, @Record_State_Type_Id_List)",
                MySqlParameterOrganization_Id,
                MySqlParameterOrganization_Version,
                MySqlParameterLevel,
                MySqlParameterLanguage,
                MySqlParameterRecord_State_Type_Id_List
            );
        }

        /// <summary>
        /// Same bindings as the today variant except the last argument, which is a date instead of
        /// the record state list.
        /// </summary>
        public async Task<List<SpTreeView>> GetDateTreeViewAsync(int? OrganizationId, int? OrganizationVersion, int Level, string Language, DateTime FilterDate)
        {
            MySqlParameter MySqlParameterOrganization_Id = new() { ParameterName = "@Organization_Id", MySqlDbType = MySqlDbType.Int32, Value = OrganizationId.HasValue ? OrganizationId : DBNull.Value };
            MySqlParameter MySqlParameterOrganization_Version = new() { ParameterName = "@Organization_Version", MySqlDbType = MySqlDbType.Int32, Value = OrganizationVersion.HasValue ? OrganizationVersion : DBNull.Value };
            MySqlParameter MySqlParameterLevel = new() { ParameterName = "@Level", MySqlDbType = MySqlDbType.Int32, Value = Level };
            MySqlParameter MySqlParameterLanguage = new() { ParameterName = "@Language", MySqlDbType = MySqlDbType.VarChar, Value = Language };
            // FilterDate is sent as a MySQL DateTime, so its time of day travels with it.
            MySqlParameter MySqlParameterFilter_Date = new() { ParameterName = "@Filter_Date", MySqlDbType = MySqlDbType.DateTime, Value = FilterDate };

            return await CallProcedure(
                "CALL DateTreeView(@Organization_Id, @Organization_Version, @Level, @Language, @Filter_Date)",
                MySqlParameterOrganization_Id,
                MySqlParameterOrganization_Version,
                MySqlParameterLevel,
                MySqlParameterLanguage,
                MySqlParameterFilter_Date
            );
        }

        #endregion
    }
}
