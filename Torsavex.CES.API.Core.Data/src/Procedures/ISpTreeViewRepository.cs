/*
 * Adds two organization tree queries over SpTreeView rows to the generic repository operations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// Organization tree rows from the TodayTreeView and DateTreeView procedures.
    /// </summary>
    public interface ISpTreeViewRepository : IRepository<SpTreeView>
    {
        /// <summary>
        /// Filters by a list of record state type ids rather than by a date, at the given Level and
        /// Language.
        /// </summary>
        Task<List<SpTreeView>> GetTodayTreeViewAsync(int? OrganizationId, int? OrganizationVersion, int Level, string Language, IList<int> RecordStateTypeIdList);

        /// <summary>
        /// Same parameters as the today query, except that a filter date replaces the record state
        /// id list.
        /// </summary>
        Task<List<SpTreeView>> GetDateTreeViewAsync(int? OrganizationId, int? OrganizationVersion, int Level, string Language, DateTime FilterDate);
    }
}
