/*
 * Adds one report query over SpReport rows to the generic repository operations.
 */
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// Counts from the ReportOrganizationCount procedure.
    /// </summary>
    public interface ISpReportRepository : IRepository<SpReport>
    {
        /// <summary>
        /// Either id may be null; the result is one integer.
        /// </summary>
        Task<int> OrganizationCountAsync(int? OrganizationId, int? OrganizationVersion);
    }
}
