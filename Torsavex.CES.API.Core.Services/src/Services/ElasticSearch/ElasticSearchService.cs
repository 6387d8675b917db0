/*
 * Turns database entities for organizations, points of care, services, locations and documents
 * into search documents and sends each to its own index client. It also answers search and filter
 * queries through an alias client. Each CreateOrUpdateAsync overload flattens one entity: it puts
 * the "pt" and "en" text rows into two language blocks and reduces related lookups to their names.
 * It then hands the write to IndexInBackground, which runs it on a separate thread. ImportAsync
 * loads the approved, active, undeleted organizations and feeds each through the organization
 * overload. SearchAsync and GetFiltersAsync only read through the alias client and wrap what it
 * returns in GenericApiResponse.
 */
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.ElasticSearch;
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services.ElasticSearch
{
    /// <summary>
    /// Holds no state besides its injected clients and repositories. Every write overload has the
    /// same shape: read the id on the caller's thread, then build and send the document in the
    /// background.
    /// </summary>
    public class ElasticSearchService : IElasticSearchService
    {
        /// <summary>
        /// One index client per entity kind; each CreateOrUpdateAsync overload writes only to the
        /// client of its own kind.
        /// </summary>
        private readonly IOrganizationIndice organizationIndice;
        private readonly IServiceIndice serviceIndice;
        private readonly IDocumentIndice documentIndice;
        private readonly ILocationIndice locationIndice;
        private readonly IPointOfCareIndice pointOfCareIndice;
        /// <summary>
        /// organizationRepository supplies the query that ImportAsync filters and loads.
        /// </summary>
        private readonly IOrganizationRepository organizationRepository;
        private readonly IServiceRepository serviceRepository;
        /// <summary>
        /// aliasIndice is used only for reads: search, the type list and the organization-parent
        /// list.
        /// </summary>
        private readonly IAliasIndice aliasIndice;

        /// <summary>
        /// Arguments are stored as given, with no null checks, so a missing dependency shows up
        /// only when a method that uses it runs.
        /// </summary>
        public ElasticSearchService(IOrganizationRepository organizationRepository, IServiceRepository serviceRepository, IOrganizationIndice organizationIndex, IDocumentIndice documentIndice, ILocationIndice locationIndice, IPointOfCareIndice pointOfCareIndex, IServiceIndice serviceIndice, IAliasIndice aliasIndice)
        {
            this.organizationIndice = organizationIndex;
            this.documentIndice = documentIndice;
            this.locationIndice = locationIndice;
            this.organizationRepository = organizationRepository;
            this.serviceRepository = serviceRepository;
            this.pointOfCareIndice = pointOfCareIndex;
            this.serviceIndice = serviceIndice;
            this.aliasIndice = aliasIndice;
        }

        public async Task CreateOrUpdateAsync(Organization organization)
        {
            // Only the id is read before the hand-off. Everything else is read from the entity
            // later, on the indexing thread, after this method has returned. Any change the caller
            // makes to the entity in between can therefore show up in the indexed document.
            string id = organization.PkOrganizationId.ToString();
            // IndexInBackground runs the lambda on its own thread, so the Task returned here
            // completes before the index write is done. Callers cannot await or observe the
            // indexing result.
            IndexInBackground(async () =>
            {
                // First throws if no text row has Language "pt" (or "en" on the next line), and
                // that ends this document before anything is written. With duplicate languages,
                // the first row in collection order is used.
                OrganizationText pt = organization.OrganizationTexts.First(i => i.Language == "pt");
                OrganizationText en = organization.OrganizationTexts.First(i => i.Language == "en");
                // ApprovedVersion wins whenever it is set. For example, ApprovedVersion null with
                // PkOrganizationVersion 4 gives Version 4, while ApprovedVersion 2 gives 2
                // whatever the key version is.
                int version = organization.ApprovedVersion ?? organization.PkOrganizationVersion;
                // Lookups use ?. so a missing type, parent, division or economic activity gives a
                // null field instead of an exception. Contacts and OrganizationRelateds are
                // projected with Select, which throws if the collection itself is null. The fixed
                // type label inside Pt and En names the record kind in each language.
                OrganizationDocument document = new()
                {
                    Id = id,
                    Version = version,
                    Active = organization.OrganizationActive,
                    Code = organization.Code,
                    National = organization.National,
                    EndDate = organization.EndDate,
                    StartDate = organization.StartDate,
                    Nipc = organization.Nipc,
                    Type = organization.FkOrganizationType?.Name,
                    Generic1 = organization.Generic1,
                    Generic2 = organization.Generic2,
                    Generic3 = organization.Generic3,
                    OrganizationParent = organization.FkOrganizationParent?.Name,
                    Group = organization.FkDivision?.Name,
                    EconomicActivity = organization.FkEconomicActivity?.CaeDesignation,
                    Division = organization.FkDivision?.Name,
                    DivisioType = organization.FkDivisionType?.Name,
                    Address = Address(organization.FkAddress),
                    Contacts = organization.Contacts.Select(c => new { scope = c.FkContactScope?.Name, type = c.FkContactType?.Name, value = c.ContactValue }).ToArray(),
                    OrganizationRelateds = organization.OrganizationRelateds.Select(c => new
                    {
                        type = c.FkOrganizationRelatedType?.Name,
                        name = c.FkOrganizationRelated?.Name
                    }).ToArray(),
                    Pt = new
                    {
                        type = "Organização",
                        pt.Abreviation,
                        pt.Mission,
                        pt.Name,
                        pt.Description,
                        pt.Keywords,
                        pt.Legislation,
                        pt.ManagerRoleDescription,
                        pt.VersionComments
                    },
                    En = new
                    {
                        type = "Organization",
                        en.Abreviation,
                        en.Mission,
                        en.Name,
                        en.Description,
                        en.Keywords,
                        en.Legislation,
                        en.ManagerRoleDescription,
                        en.VersionComments
                    }
                };
                await organizationIndice.CreateOrUpdateAsync(id, document);
            });
        }

        /// <summary>
        /// Same flow as the organization overload. A point of care also lists its linked services,
        /// each reduced to name, code, category, parent organization and type; a link whose
        /// FkService is null gives an entry with all five fields null.
        /// </summary>
        public async Task CreateOrUpdateAsync(Data.Entities.PointsOfCare.PointsOfCare pointsOfCare)
        {
            string id = pointsOfCare.PkPointOfCareId.ToString();

            IndexInBackground(async () =>
            {
                PointOfCareText pt = pointsOfCare.PointOfCareTexts.First(i => i.Language == "pt");
                PointOfCareText en = pointsOfCare.PointOfCareTexts.First(i => i.Language == "en");
                int version = pointsOfCare.ApprovedVersion ?? pointsOfCare.PkPointOfCareVersion;
                PointOfCareDocument document = new()
                {
                    Id = id,
                    Version = version,
                    Active = pointsOfCare.PointOfCareActive,
                    Code = pointsOfCare.Code,
                    EndDate = pointsOfCare.EndDate,
                    StartDate = pointsOfCare.StartDate,
                    Generic1 = pointsOfCare.Generic1,
                    Generic2 = pointsOfCare.Generic2,
                    Generic3 = pointsOfCare.Generic3,
                    OrganizationParent = pointsOfCare.FkOrganizationParent?.Name,
                    Contacts = pointsOfCare.Contacts.Select(i => new { scope = i.FkContactScope?.Name, type = i.FkContactType?.Name, value = i.ContactValue }).ToArray(),
                    Pt = new { type = "Ponto de Atendimento", pt.Abreviation, pt.PreConditions, pt.Name, pt.Description, pt.Keywords, pt.OpeningHours, pt.AttendanceRestrictions, pt.VersionComments },
                    En = new { type = "Point of Care", en.Abreviation, en.PreConditions, en.Name, en.Description, en.Keywords, en.OpeningHours, en.AttendanceRestrictions, en.VersionComments },
                    Address = Address(pointsOfCare.FkAddress),
                    Services = pointsOfCare.ServicesPointsOfCares.Select(i => new
                    {
                        service = i.FkService?.Name,
                        code = i.FkService?.Code,
                        category = i.FkService?.FkServiceCategory?.Name,
                        organization = i.FkService?.FkOrganizationParent?.Name,
                        type = i.FkService?.FkServiceType?.Name
                    }).ToArray()
                };
                await pointOfCareIndice.CreateOrUpdateAsync(id, document);
            });
        }

        /// <summary>
        /// Runs the indexing on a background thread as async void: the thread ends at the first
        /// await that does not finish at once. A failure, such as a missing "pt" or "en" text or
        /// a refused index write, is logged there instead of ending the process.
        /// </summary>
        private static void IndexInBackground(Func<Task> index)
        {
            // Nothing keeps or joins the Thread, so the caller has no handle to wait on and no way
            // to learn whether the write succeeded.
            new Thread(async () =>
            {
                try
                {
                    await index();
                }
                catch (Exception ex)
                {
                    Log.OnError(ex);
                }
            })
            {
                // A background thread does not keep the process alive.
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// Returns null when the entity has no address, so the document's Address is then null
        /// rather than an empty object. Island, county and parish are reduced to their names, and
        /// each may be null on its own.
        /// </summary>
        private object Address(Address fkAddress)
        {
            if (fkAddress is null)
                return null;
            return new
            {
                zipCode = fkAddress.ZipCode,
                island = fkAddress.FkIsland?.Name,
                county = fkAddress.FkCounty?.Name,
                parish = fkAddress.FkParish?.Name,
                locality = fkAddress.Locality,
                address = fkAddress.Address1,
                longitude = fkAddress.Longitude,
                latitude = fkAddress.Latitude
            };
        }

        /// <summary>
        /// Same flow as the other overloads, adding cost, recipients, the virtual-access fields,
        /// legislations and a processing-time block.
        /// </summary>
        public async Task CreateOrUpdateAsync(Service service)
        {
            string id = service.PkServiceId.ToString();
            IndexInBackground(async () =>
            {
                ServiceText pt = service.ServiceTexts.First(i => i.Language == "pt");
                ServiceText en = service.ServiceTexts.First(i => i.Language == "en");
                int version = service.ApprovedVersion ?? service.PkServiceVersion;
                // Virtual and Url come from the optional ServiceVirtual row and are both null when
                // it is absent. ProcessingTime copies the seven unit fields as they are, with no
                // conversion between units.
                ServiceDocument document = new()
                {
                    Id = id,
                    Version = version,
                    Active = service.ServiceActive,
                    Code = service.Code,
                    EndDate = service.EndDate,
                    StartDate = service.StartDate,
                    Cost = service.Cost,
                    Generic1 = service.Generic1,
                    Generic2 = service.Generic2,
                    Generic3 = service.Generic3,
                    Internal = service.ServiceInternal,
                    Recipients = service.Recipients.Select(i => new { code = i.Code, name = i.Name, description = i.Description }).ToArray(),
                    Virtual = service.ServiceVirtual?.Virtual,
                    Url = service.ServiceVirtual?.Url,
                    Type = service.FkServiceType?.Name,
                    Category = service.FkServiceCategory?.Name,
                    OrganizationParent = service.FkOrganizationParent?.Name,
                    Legislations = ServiceLegislations(service.ServicesLegislations),
                    EconomicActivity = service.FkEconomicActivity?.CaeDesignation,
                    ProcessingTime = new
                    {
                        service.ProcessingTimeDays,
                        service.ProcessingTimeHours,
                        service.ProcessingTimeMinutes,
                        service.ProcessingTimeMonths,
                        service.ProcessingTimeSeconds,
                        service.ProcessingTimeWeeks,
                        service.ProcessingTimeYears
                    },
                    Pt = new { type = "Serviço", pt.Abreviation, pt.ServiceProcedure, pt.Name, pt.Description, pt.Keywords, pt.VersionComments },
                    En = new { type = "Service", en.Abreviation, en.ServiceProcedure, en.Name, en.Description, en.Keywords, en.VersionComments },
                };
                await serviceIndice.CreateOrUpdateAsync(id, document);
            });
        }

        /// <summary>
        /// Returns null, not an empty array, when the service has no legislation links, so
        /// Legislations is null in that case. Each link becomes one object holding the
        /// legislation's code and URL, the link's own observations, and the pt and en name and
        /// description; for example, two links give a two-element array.
        /// </summary>
        private object[] ServiceLegislations(ICollection<ServicesLegislation> servicesLegislations)
        {
            List<object> lst = new();
            if (!servicesLegislations.Any())
                return null;
            foreach (ServicesLegislation sl in servicesLegislations)
            {
                // Each link's FkLegislation must be loaded and have both a pt and an en text.
                // Otherwise this line throws, and the whole service document is dropped and
                // logged.
                Data.Entities.Legislations.LegislationText pt = sl.FkLegislation.LegislationTexts.First(i => i.Language == "pt");
                Data.Entities.Legislations.LegislationText en = sl.FkLegislation.LegislationTexts.First(i => i.Language == "en");

                lst.Add(new
                {
                    code = sl.FkLegislation.Code,
                    url = sl.FkLegislation.Url,
                    observations = sl.Observations,
                    pt = new { pt.Name, pt.Description },
                    en = new { en.Name, en.Description }
                });
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Unlike the other overloads, the address is built inline from the location's own columns
        /// rather than through Address, so the document's Address is always an object, even when
        /// every field in it is null.
        /// </summary>
        public async Task CreateOrUpdateAsync(Location location)
        {
            string id = location.PkLocationId.ToString();
            IndexInBackground(async () =>
            {
                LocationText pt = location.LocationTexts.First(i => i.Language == "pt");
                LocationText en = location.LocationTexts.First(i => i.Language == "en");
                int version = location.ApprovedVersion ?? location.PkLocationVersion;
                LocationDocument document = new()
                {
                    Id = id,
                    Version = version,
                    Active = location.LocationActive,
                    Code = location.Code,
                    EndDate = location.EndDate,
                    StartDate = location.StartDate,
                    Generic1 = location.Generic1,
                    Generic2 = location.Generic2,
                    Generic3 = location.Generic3,
                    Type = location.FkLocationType?.Name,
                    Pt = new { type = "Património", pt.Abreviation, pt.Name, pt.Description, pt.VersionComments },
                    En = new { type = "Location", en.Abreviation, en.Name, en.Description, en.VersionComments },
                    Address = new
                    {
                        zipCode = location.ZipCode,
                        island = location.FkIsland?.Name,
                        county = location.FkCounty?.Name,
                        parish = location.FkParish?.Name,
                        locality = location.Locality,
                        address = location.Address,
                        longitude = location.Longitude,
                        latitude = location.Latitude
                    }
                };
                await locationIndice.CreateOrUpdateAsync(id, document);
            });
        }

        /// <summary>
        /// The built document is named d because the parameter already uses the name document.
        /// </summary>
        public async Task CreateOrUpdateAsync(Data.Entities.Documents.Document document)
        {
            string id = document.PkDocumentId.ToString();
            IndexInBackground(async () =>
            {
                DocumentText pt = document.DocumentTexts.First(i => i.Language == "pt");
                DocumentText en = document.DocumentTexts.First(i => i.Language == "en");
                int version = document.ApprovedVersion ?? document.PkDocumentVersion;
                DocumentDocument d = new()
                {
                    Id = id,
                    Version = version,
                    Active = document.DocumentActive,
                    Code = document.Code,
                    EndDate = document.EndDate,
                    StartDate = document.StartDate,
                    Generic1 = document.Generic1,
                    Generic2 = document.Generic2,
                    Generic3 = document.Generic3,
                    Type = document.FkDocumentType?.Name,
                    OrganizationParent = document.FkOrganizationParent?.Name,
                    Pt = new { type = "Documento", pt.Abreviation, pt.Name, pt.Description, pt.Legislation, pt.VersionComments },
                    En = new { type = "Document", en.Abreviation, en.Name, en.Description, en.Legislation, en.VersionComments }
                };
                await documentIndice.CreateOrUpdateAsync(id, d);
            });
        }

        /// <summary>
        /// Passes the search model straight to the alias client and wraps the result without
        /// changing it.
        /// </summary>
        public async Task<GenericApiResponse> SearchAsync(ElasticSearchSearchModel model)
        {
            ElasticSearchResult<SearchResultDocument> r = await aliasIndice.SearchAsync(model);
            return new GenericApiResponse(r);
        }

        public async Task<GenericApiResponse> GetFiltersAsync()
        {
            // The two queries run one after the other, not in parallel; if either throws, no
            // response is built.
            ElasticSearchResult<SearchResultDocument> typeResult = await aliasIndice.GetTypesAsync();
            ElasticSearchResult<SearchResultDocument> organizationResult = await aliasIndice.GetOrganizationsAsync();
            // types keeps each distinct Index once, so Index values a, a, b give [a, b].
            // organizationsParent drops null or empty names but keeps duplicates, so two items
            // with the same parent list it twice.
            return new GenericApiResponse(new { types = typeResult.Items.Select(i => i.Index).Distinct().ToList(), organizationsParent = organizationResult.Items.Where(i => !string.IsNullOrEmpty(i.OrganizationParent)).Select(i => i.OrganizationParent).ToList() });
        }

        /// <summary>
        /// Reindexes organizations only; points of care, services, locations and documents are not
        /// read or sent here.
        /// </summary>
        public async Task ImportAsync()
        {
            // The Include chains eagerly load related rows and lookups with the organizations.
            // Contacts and OrganizationRelateds are each included twice so that both of their
            // ThenInclude branches load. The Where keeps rows that are not deleted, active on both
            // flags and in the Approved record state, and ToList runs the query once before any
            // indexing starts.
            List<Organization> operations = organizationRepository.Select()
                                                                 .Include(i => i.FkOrganizationParent)
                                                                 .Include(i => i.Contacts)
                                                                 .ThenInclude(c => c.FkContactScope)
                                                                 .Include(i => i.Contacts)
                                                                 .ThenInclude(c => c.FkContactType)
                                                                 .Include(i => i.FkAddress)
                                                                 .Include(i => i.FkEconomicActivity)
                                                                 .Include(i => i.FkDivision)
                                                                 .Include(i => i.FkDivisionType)
                                                                 .Include(i => i.OrganizationRelateds)
                                                                 .ThenInclude(r => r.FkOrganizationRelatedType)
                                                                 .Include(i => i.OrganizationRelateds)
                                                                 .ThenInclude(r => r.FkOrganizationRelated)
                                                                 .Include(i => i.OrganizationExternalSystems)
                                                                 .Include(i => i.OrganizationsOrganizationFkOrganizations)
                                                                 .ThenInclude(i => i.FkOrganizationParent)
                                                                 .ThenInclude(i => i.OrganizationTexts)
                                                                 .Include(i => i.FkRecordStateType)
                                                                 .ThenInclude(i => i.RecordStateTypeTexts)
                                                                 .Include(i => i.FkOrganizationType)
                                                                 .ThenInclude(i => i.OrganizationTypeTexts)
                                                                 .Include(i => i.OrganizationTexts)
                                                                 .Where(i => !i.Deleted && i.Active && i.OrganizationActive && i.FkRecordStateTypeId == (int)Domain.Enums.RecordStateTypeEnum.Approved).ToList();

            // Each call returns as soon as its thread starts, so this loop starts one thread per
            // organization without waiting, and ImportAsync finishes before the index writes do. A
            // failure is logged for that organization only and does not stop the loop.
            foreach (Organization item in operations)
            {
                await CreateOrUpdateAsync(item);
            }
        }
    }
}
