/*
 * Computes report counts from the database and can render them as a PDF. OrganizationCountAsync
 * gets a sub-organization count from the report repository. ServiceCountAsync builds an Entity
 * Framework query over approved organizations with approved services, then counts either per
 * category or per organization. When the request's Export flag is true, both hand their results to
 * the export methods, which fill a two-column table into a Word template, convert it to PDF and
 * return it base64-encoded. Otherwise the raw counts are returned in GenericApiResponse.Data.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Reports;
using Torsavex.CES.API.Core.Services.Interfaces.Reports;
using Torsavex.Export;
using Microsoft.EntityFrameworkCore;
using System.Collections;

namespace Torsavex.CES.API.Core.Services.Services.Reports;

public class ReportService : IReportService
{

    /// <summary>
    /// Used only for the sub-organization count; the organization repository backs the remaining
    /// queries.
    /// </summary>
    private readonly ISpReportRepository reportRepository;
    private readonly IOrganizationRepository organizationRepository;
    /// <summary>
    /// Word template that both export methods pass to WordFile.Generate, resolved under the
    /// application's base directory.
    /// </summary>
    private readonly string templateSource = AppDomain.CurrentDomain.BaseDirectory + $"\\Templates\\CES_Template.docx";

    public ReportService(ISpReportRepository reportRepository, IOrganizationRepository organizationRepository)
    {
        this.reportRepository = reportRepository;
        this.organizationRepository = organizationRepository;
    }

    /// <summary>
    /// Returns the count as Data, or a PDF attachment when Export is true. For example, a
    /// repository result of 4 yields 3.
    /// </summary>
    public async Task<GenericApiResponse> OrganizationCountAsync(ReportOrganizationCountModel model)
    {
        // Get number of sub-organizations
        var count = await reportRepository.OrganizationCountAsync(model.Organization.Id, model.Organization.Version);
        // Remove 1 to exclude the main organization (n -1), the minimum value must be 0
        count = Math.Max(0, count - 1);

        // Export model content 
        if(model.Export is not null && model.Export.Value)
        {
            // The filter requires at least one text in the user's language, and the name below is
            // taken from that language. When no organization matches, an empty name is exported.
            var organization = await organizationRepository.Select()
                .Include(x => x.OrganizationTexts)
                .Where(o => o.PkOrganizationId == (int)model.Organization.Id
                        && o.PkOrganizationVersion == (int)model.Organization.Version
                        && o.OrganizationTexts != null
                        && o.OrganizationTexts.Any(e => e.Language == model.UserIdentity.Language))
                .FirstOrDefaultAsync();

            // The language test is repeated because Include loads the texts in every language, so
            // the first loaded text may not be in the user's language.
            return await ExportOrganizationCountAsync(organization?.OrganizationTexts?.FirstOrDefault(t => t.Language == model.UserIdentity.Language)?.Name ?? string.Empty, count);
        }

        return new GenericApiResponse
        {
            Data = count
        };
    }

    /// <summary>
    /// GroupByCategory picks the row shape (per category or per organization), and Export picks
    /// between raw rows and a PDF.
    /// </summary>
    public async Task<GenericApiResponse> ServiceCountAsync(ReportServiceCountModel model)
    {
        // Nothing executes until ToListAsync, so the optional online filter below is composed into
        // this same query.
        var query = organizationRepository.Select()
                        .Include(x => x.Services).ThenInclude(x => x.ServiceVirtual)
                        .Include(x => x.Services).ThenInclude(x => x.FkServiceCategory).ThenInclude(x => x.ServiceCategoryTexts)
                        .Where(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                        .Where(o => o.Services.Any(s => s.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved));

        // Filter services online
        if (model.FilterOnline != null)
        {
            // Keeps an organization when any one of its services matches the online flag. The
            // counts below are narrowed to the active services that match the flag.
            query = query.Where(o => o.Services.Any(s => s.ServiceVirtual.Virtual == model.FilterOnline));
        }
            
        // Export services counter by category
        if (model.GroupByCategory != null && model.GroupByCategory.Value)
        {
            // Flattens the kept organizations into their approved services that match the online
            // flag, then groups them by category. CategoryName is taken from the first service of
            // each group and is null when the category has no text in the user's language. For
            // example, three matching services in category 5 give one row with CategoryId 5 and
            // ServicesCount 3.
            var categoryResult = await query.SelectMany(o => o.Services.Where(s => s.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && (model.FilterOnline == null || s.ServiceVirtual.Virtual == model.FilterOnline)))
                                   .GroupBy(s => s.FkServiceCategoryId)
                                   .Select(o => new
                                   {
                                       CategoryId = o.Key,
                                       CategoryName = o.FirstOrDefault().FkServiceCategory.ServiceCategoryTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => t.Name).FirstOrDefault(),
                                       ServicesCount = o.Count()
                                   }).ToListAsync();

            // Rows are reshaped to Name and Count because ExportServiceCountAsync reads exactly
            // those two members from each item.
            if (model.Export != null && model.Export.Value)
            {
                // " Online" is added to the title whenever FilterOnline is set, whether it is true
                // or false.
                return await ExportServiceCountAsync(
                        $"Quantidade de serviços{(model.FilterOnline != null ? " Online" : "")} disponibilizados por entidades agrupados por categoria",
                        categoryResult.Select(d => new { Name = d.CategoryName, Count = d.ServicesCount })
                    );
            }

            return new GenericApiResponse
            {
                Data = categoryResult
            };
        }

        // Export services counter by organization
        var result = await query.Select(o => new
        {
            OrganizationId = o.PkOrganizationId,
            OrganizationVersion = o.PkOrganizationVersion,
            OrganizationName = o.OrganizationTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => t.Name).FirstOrDefault(),
            ServicesCount = o.Services.Count(s => s.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && (model.FilterOnline == null || s.ServiceVirtual.Virtual == model.FilterOnline))
        }).ToListAsync();
        
        // With FilterOnline set, an organization can be kept with a ServicesCount of zero, because
        // the earlier filters may be met by different services. OrganizationName is null when the
        // organization has no text in the user's language.
        if (model.Export != null && model.Export.Value)
        {
            return await ExportServiceCountAsync(
                        $"Quantidade de serviços{(model.FilterOnline != null ? " Online" : "")} disponibilizados por entidades",
                        result.Select(d => new { Name = d.OrganizationName, Count = d.ServicesCount })
                );
        }

        // Unexported rows keep the organization id and version alongside the name and count.
        return new GenericApiResponse
        {
            Data = result
        };
    }

    /// <summary>
    /// Builds a fixed header row plus a single data row, fills the template under a fixed heading
    /// and converts the result to PDF. Size is the PDF's byte length, not the length of the base64
    /// text.
    /// </summary>
    public async Task<GenericApiResponse> ExportOrganizationCountAsync(string organizationName, int count)
    {
        
        var writer = new WordFile();
        List<Tuple<string, string>> list = new()
        {
            new Tuple<string, string>("Entidade", "Número de Sub-entidades"),
            new Tuple<string, string>(organizationName, count.ToString()),
        };

        byte[] result = writer.Generate(templateSource, "Número total de Sub-entidades", list);
        // The PDF bytes replace the generated Word bytes, so only the PDF is returned.
        result = WordFile.ExportToPDF(result);

        return new GenericApiResponse
        {
            Data = new AttachmentModel
            {
                Name = $"TotalSubEntidades.pdf",
                Mime = "application/pdf",
                Size = result.Length,
                Data = Convert.ToBase64String(result)
            }
        };
    }

    /// <summary>
    /// Accepts any sequence whose items expose Name and Count members. These are read at run time
    /// through dynamic binding, so an item without them throws when it is reached.
    /// </summary>
    public async Task<GenericApiResponse> ExportServiceCountAsync(string title, IEnumerable obj)
    {
        var writer = new WordFile();
        List<Tuple<string, string>> list = new()
        {
            new Tuple<string, string>("Entidade", "Número de serviços"),
        };
        foreach (dynamic item in obj)
        {
            // For example, an item with Name "A" and Count 12 adds the row ("A", "12"). An empty
            // sequence leaves only the header row.
            list.Add(new Tuple<string, string>(item.Name, item.Count.ToString()));
        }

        byte[] result = writer.Generate(templateSource, title, list);
        result = WordFile.ExportToPDF(result);

        // The file name is fixed and does not depend on the title or grouping.
        return new GenericApiResponse
        {
            Data = new AttachmentModel
            {
                Name = $"ServicosPorEntidade.pdf",
                Mime = "application/pdf",
                Size = result.Length,
                Data = Convert.ToBase64String(result)
            }
        };
    }

}
