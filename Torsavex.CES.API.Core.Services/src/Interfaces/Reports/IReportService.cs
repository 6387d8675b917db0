/*
 * Declares the report operations: sub-organization and service counts that take request models,
 * plus exporters that turn a name and count, or a sequence of values, into a report response.
 */
using Torsavex.CES.API.Core.Domain.Models.Reports;
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections;

namespace Torsavex.CES.API.Core.Services.Interfaces.Reports;

public interface IReportService
{
    Task<GenericApiResponse> OrganizationCountAsync(ReportOrganizationCountModel model);

    Task<GenericApiResponse> ServiceCountAsync(ReportServiceCountModel model);

    Task<GenericApiResponse> ExportOrganizationCountAsync(string organizationName, int count);

    Task<GenericApiResponse> ExportServiceCountAsync(string title, IEnumerable values);
}
