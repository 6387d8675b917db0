using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Reports.ReportsPOCAssociations;

using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Reports
{
    /// <summary>
    /// Reports service. The count methods take typed models. The export methods take already
    /// computed values: a name and a count, or a title and a non-generic IEnumerable. An export
    /// therefore never reruns the query and writes out exactly the data it is given.
    /// </summary>
    public interface IReportService
    {
        Task<GenericApiResponse> OrganizationCountAsync(Domain.Models.Reports.ReportOrganizationCountModel model);
        Task<GenericApiResponse> ServiceCountAsync(Domain.Models.Reports.ReportServiceCountModel model);
        Task<GenericApiResponse> ExportOrganizationCountAsync(string organizationName, int count);
        Task<GenericApiResponse> ExportServiceCountAsync(string title, IEnumerable obj);
    }
}
