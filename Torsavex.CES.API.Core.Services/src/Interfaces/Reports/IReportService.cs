using Torsavex.CES.API.Core.Domain.Models.Reports;
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections;

namespace Torsavex.CES.API.Core.Services.Interfaces.Reports;

public interface IReportService
{
    /// <summary>
    /// Returns the sub-organization count, or a PDF attachment when export is requested.
    /// </summary>
    Task<GenericApiResponse> OrganizationCountAsync(ReportOrganizationCountModel model);

    /// <summary>
    /// Returns service counts per organization or per category, optionally as a PDF.
    /// </summary>
    Task<GenericApiResponse> ServiceCountAsync(ReportServiceCountModel model);

    Task<GenericApiResponse> ExportOrganizationCountAsync(string organizationName, int count);

    /// <summary>
    /// Each item must expose Name and Count.
    /// </summary>
    Task<GenericApiResponse> ExportServiceCountAsync(string title, IEnumerable values);
}
