/*
 * Single-column result row that holds the Count read by SpReportRepository.
 */
namespace Torsavex.CES.API.Core.Data.Procedures
{
    public class SpReport
    {
        public int Count { get; set; }
    }
}
