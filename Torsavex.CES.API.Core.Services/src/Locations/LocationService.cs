using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Locations
{
    public class LocationService : ILocationService
    {
        private readonly ILocationRepository locationRepository;
        private readonly IFnSequenceRepository fnSequenceRepository;
        private readonly IDuplicateService duplicateService;
        private readonly IElasticSearchService elasticSearchService;

        public LocationService(ILocationRepository locationRepository,
                               IFnSequenceRepository fnSequenceRepository,
                               IDuplicateService duplicateService,
                               IElasticSearchService elasticSearchService)
        {
            this.locationRepository = locationRepository;
            this.fnSequenceRepository = fnSequenceRepository;
            this.duplicateService = duplicateService;
            this.elasticSearchService = elasticSearchService;
        }

        #region Common

        public async Task<string> GenerateNewCode()
        {
            var lastCode = await locationRepository.Select().MaxAsync(x => (int?)x.PkLocationId);
            return $"COD-AZ-PAT-{((lastCode ?? 0) + 1):0000000000}";
        }

        public async Task<GenericApiResponse> SearchAsync(LocationSearchModel model)
        {
            //PERMISSIONS
            var (dcode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (dcode != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.UnknowError);

            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
                sortBy = $"Code";

            var paging = new PagingModel<LocationResultModel>(model.PageNumber, model.PageSize);
            await paging.ExecuteAsync(async () =>
            {
                var query = locationRepository.Select()
                                              .Include(x => x.FkOrganizationParent)
                                              .Include(x => x.FkRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
                                              .Include(x => x.FkLocationType).ThenInclude(x => x.LocationTypeTexts)
                                              .Include(x => x.LocationsOrganizations)
                                              .ThenInclude(x => x.FkOrganizationParent)
                                              .ThenInclude(x => x.OrganizationTexts)
                                              .Include(x => x.LocationTexts)
                                              .Where(x => !x.Deleted && x.Active)
                                              .Where(x => x.LocationActive == model.Active);

                if (!string.IsNullOrEmpty(model.Code))
                    query = query.Where(o => EF.Functions.Like(o.Code, $"%{model.Code}%"));

                if (!string.IsNullOrEmpty(model.Locality))
                    query = query.Where(o => EF.Functions.Like(o.Locality, $"%{model.Locality}%"));

                if (!string.IsNullOrEmpty(model.Abreviation))
                    query = query.Where(o => o.LocationTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Abreviation, $"%{model.Abreviation}%")));

                if (model.LocationTypeId.HasValue)
                    query = query.Where(o => o.FkLocationTypeId == model.LocationTypeId);

                if (model.RecordStateIds != null && model.RecordStateIds.Any())
                    query = query.Where(o => model.RecordStateIds.Contains(o.FkRecordStateTypeId));

                if (model.Organization != null)
                {
                    if (model.Organization.Id != null)
                        query = query.Where(d => d.FkOrganizationParentId == model.Organization.Id);
                    if (model.Organization.Version != null)
                        query = query.Where(d => d.FkOrganizationParentVersion == model.Organization.Version);
                }

                if (!string.IsNullOrEmpty(model.Address))
                    query = query.Where(o => EF.Functions.Like(o.Address, $"%{model.Address}%"));

                if (!string.IsNullOrEmpty(model.ZipCode))
                    query = query.Where(o => EF.Functions.Like(o.ZipCode, $"%{model.ZipCode}%"));

                if (model.IslandId != null)
                    query = query.Where(o => o.FkIslandId == model.IslandId);

                if (model.CountyId != null)
                    query = query.Where(o => o.FkCountyId == model.CountyId);

                if (model.ParishId != null)
                    query = query.Where(o => o.FkParishId == model.ParishId);

                query = query.Where(PermissionsHelper.HasLocationPermission(model.UserIdentity.Id, profiles));

                //Paging and sorting
                paging.QueryAsync = OrderByHelper.OrderBy(query.AsQueryable()
                                    .Select(o => new LocationResultModel
                                    {
                                        LocationId = o.PkLocationId,
                                        LocationVersion = o.PkLocationVersion,
                                        LocationApprovedVersion = o.ApprovedVersion,
                                        Code = o.Code,
                                        LocationTypeId = o.FkLocationTypeId,
                                        LocationType = o.FkLocationType != null ? o.FkLocationType.LocationTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                                        RecordStateTypeId = o.FkRecordStateTypeId,
                                        RecordStateType = o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                                        Location = o.LocationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                                        Abreviation = o.LocationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Abreviation,
                                        OrganizationId = o.FkOrganizationParentId,
                                        OrganizationVersion = o.FkOrganizationParentVersion,
                                        Organization = o.FkOrganizationParent != null ? o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                                        Address = o.Address,
                                        ZipCode = o.ZipCode,
                                        IslandId = o.FkIslandId,
                                        Island = o.FkIsland != null ? o.FkIsland.Name : null,
                                        CountyId = o.FkCountyId,
                                        County = o.FkCounty != null ? o.FkCounty.Name : null,
                                        ParishId = o.FkParishId,
                                        Parish = o.FkParish != null ? o.FkParish.Name : null,
                                        Active = o.LocationActive
                                    }), sortBy);
            });

            return new GenericApiResponse()
            {
                Code = ErrorCodes.Success,
                Description = String.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(LocationGetModel model)
        {
            //PERMISSIONS
            var (dcode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (dcode != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.UnknowError);

            var location = await locationRepository.Select()
                                                   .Include(x => x.LocationTexts)
                                                   .Include(x => x.FkOrganizationParent)
                                                   .Include(x => x.FkApprovedByNavigation)
                                                   .Include(x => x.LocationRefusals)
                                                   .Include(x => x.FkCreatedByNavigation)
                                                   .Include(x => x.FkUpdatedByNavigation)
                                                   .FirstOrDefaultAsync(x => x.PkLocationId == model.LocationId && x.PkLocationVersion == model.LocationVersion && !x.Deleted && x.Active);

            if (location == null)
                return new GenericApiResponse(ErrorCodes.LocationNotFound);

            if (!PermissionsHelper.HasLocationPermission(location, model.UserIdentity.Id, profiles))
                return new GenericApiResponse(ErrorCodes.NoPermission);

            var response = new GenericApiResponse(ErrorCodes.Success);
            response.Data = new LocationGetResultModel()
            {
                LocationId = location.PkLocationId,
                LocationVersion = location.PkLocationVersion,
                LocationApprovedVersion = location.ApprovedVersion,

                Code = location.Code,
                StartDate = location.StartDate,
                RecordStateTypeId = location.FkRecordStateTypeId,
                LocationTypeId = location.FkLocationTypeId,
                EndDate = location.EndDate,
                DivisionId = location.FkDivisionId,
                IslandId = location.FkIslandId,
                ZipCode = location.ZipCode,
                CountyId = location.FkCountyId,
                ParishId = location.FkParishId,
                Locality = location.Locality,
                Address = location.Address,
                Latitude = location.Latitude?.Replace(',', '.'),
                Longitude = location.Longitude?.Replace(',', '.'),
                Generic1 = location.Generic1,
                Generic2 = location.Generic2,
                Generic3 = location.Generic3,
                Organization = location.FkOrganizationParent != null ? new IdVersion(location.FkOrganizationParent.PkOrganizationId, location.FkOrganizationParent.PkOrganizationVersion) : null,
                LocationActive = location.LocationActive,
                Texts = location.LocationTexts?.Select(t => new LocationTextsModel
                {
                    Name = t.Name,
                    Abreviation = t.Abreviation,
                    Description = t.Description,
                    VersionComments = t.VersionComments,
                    Language = t.Language
                })
            };
            ((LocationGetResultModel)response.Data).HaveAlreadyDraft = await locationRepository.AnyAsync(l => l.PkLocationId == location.PkLocationId
                                                                                              && (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft ||
                                                                                                  l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted ||
                                                                                                  l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval ||
                                                                                                  l.FkRecordStateTypeId == (int)RecordStateTypeEnum.DataSheet));

            ((LocationGetResultModel)response.Data).CreatedDate = location.Created;
            ((LocationGetResultModel)response.Data).CreatedBy = location.FkCreatedByNavigation.Username;

            ((LocationGetResultModel)response.Data).UpdatedDate = location.Updated;
            ((LocationGetResultModel)response.Data).UpdatedBy = location.FkUpdatedByNavigation?.Username;

            ((LocationGetResultModel)response.Data).ApprovedDate = location.ApprovedDate;
            ((LocationGetResultModel)response.Data).ApprovedBy = location.FkApprovedByNavigation?.Username;

            ((LocationGetResultModel)response.Data).RefusalType = location.LocationRefusals.FirstOrDefault()?.FkRefusalTypeId;
            ((LocationGetResultModel)response.Data).RefusalText = location.LocationRefusals.FirstOrDefault()?.Description;

            return response;
        }

        public async Task<GenericApiResponse> CreateAsync(LocationCreateModel model)
        {
            var newLocation = new Location
            {
                PkLocationId = await fnSequenceRepository.GetNextValueAsync($"location_sequence"),
                PkLocationVersion = 1,

                Code = await GenerateNewCode(),
                Name = model.Texts?.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name,
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft,
                LocationTexts = model.Texts != null ? model.Texts.Select(t => new LocationText
                {
                    Language = t.Language,
                    Name = t.Name,
                    Description = t.Description,
                    Abreviation = t.Abreviation,
                    VersionComments = t.VersionComments
                }).ToList() : null,
                StartDate = model.StartDate,
                FkCreatedBy = model.UserIdentity.Id,

                FkOrganizationParentId = model.Organization?.Id,
                FkOrganizationParentVersion = model.Organization?.Version,
            };

            await locationRepository.AddAsync(newLocation, true);

            //ADICIONAR A RELAÇÃO COM A ORGANICA
            if (model.Organization != null && model.Organization.Id != null && model.Organization.Version != null)
            {
                newLocation.LocationsOrganizations.Add(new LocationsOrganization
                {
                    FkLocationId = newLocation.PkLocationId,
                    FkLocationVersion = newLocation.PkLocationVersion,
                    FkOrganizationParentId = (int)model.Organization.Id,
                    FkOrganizationParentVersion = (int)model.Organization.Version,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = DateTime.Now
                });

                await locationRepository.UpdateAsync(newLocation);
            }

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new { Id = newLocation.PkLocationId, Version = newLocation.PkLocationVersion, Code = newLocation.Code }
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(LocationUpdateModel model)
        {
            var (dcode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (dcode != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.UnknowError);

            var location = await locationRepository.Get()
                                                   .Include(x => x.FkOrganizationParent)
                                                   .Include(x => x.LocationTexts)
                                                   .Include(x => x.LocationsOrganizations)
                                                   .Include(x => x.FkLocationType)
                                                   .FirstOrDefaultAsync(x => x.PkLocationId == model.LocationId && x.PkLocationVersion == model.LocationVersion && !x.Deleted && x.Active && !x.InHistory);

            if (location == null)
                return new GenericApiResponse(ErrorCodes.LocationNotFound);

            if (location.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft &&
                location.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval &&
                location.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                return new GenericApiResponse(ErrorCodes.LocationNotInCorrectStateToBeValidated);

            if (location.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
            {
                var checkState = await locationRepository.AnyAsync(l => l.PkLocationId == location.PkLocationId
                                                                    && (l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft ||
                                                                        l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted ||
                                                                        l.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval ||
                                                                        l.FkRecordStateTypeId == (int)RecordStateTypeEnum.DataSheet));

                if (checkState)
                    return new GenericApiResponse(ErrorCodes.AlreadyHaveADraft);

                location= await CreateDraftFrom(new IdVersion(model.LocationId, model.LocationVersion), model.UserIdentity.Id);
                return new GenericApiResponse(ErrorCodes.Success)
                {
                    Data = new { Id = location.PkLocationId, Version = location.PkLocationVersion, Code = location.Code }
                };
            }

            location.StartDate = model.StartDate;
            location.EndDate = model.EndDate;
            location.LocationActive = model.LocationActive;

            location.FkDivisionId = model.DivisionId;
            location.FkIslandId = model.IslandId;
            location.ZipCode = model.ZipCode;
            location.FkCountyId = model.CountyId;
            location.FkParishId = model.ParishId;
            location.Locality = model.Locality;
            location.Address = model.Address;
            location.Latitude = model.Latitude;
            location.Longitude = model.Longitude;
            location.FkLocationTypeId = model.LocationTypeId;
            location.Generic1 = model.Generic1;
            location.Generic2 = model.Generic2;
            location.Generic3 = model.Generic3;

            //PARENT ORGANIZATION
            location.FkOrganizationParentId = model.Organization?.Id;
            location.FkOrganizationParentVersion = model.Organization?.Version;

            //ADICIONAR A RELAÇÃO COM A ORGANICA
            if (model.Organization != null && model.Organization.Id != null && model.Organization.Version != null)
            {
                var lastLO = location.LocationsOrganizations.FirstOrDefault();
                if (lastLO == null || lastLO.FkOrganizationParentId != location.FkOrganizationParentId || lastLO.FkOrganizationParentVersion != location.FkOrganizationParentVersion)
                {
                    location.LocationsOrganizations.Clear();

                    location.LocationsOrganizations.Add(new LocationsOrganization
                    {
                        FkLocationId = location.PkLocationId,
                        FkLocationVersion = location.PkLocationVersion,
                        FkOrganizationParentId = (int)model.Organization.Id,
                        FkOrganizationParentVersion = (int)model.Organization.Version,
                        FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                        CreatedDate = DateTime.Now
                    });
                }
            }
            else
                location.LocationsOrganizations.Clear();

            //ADICIONAR AS TRADUÇÕES DO OBJETO
            location.LocationTexts.Clear();
            if (model.Texts != null)
            {
                foreach (var t in model.Texts)
                {
                    location.LocationTexts.Add(new LocationText()
                    {
                        Language = t.Language,
                        Name = t.Name,
                        Description = t.Description,
                        Abreviation = t.Abreviation,
                        VersionComments = t.VersionComments
                    });
                }

                location.Name = location.LocationTexts.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name;
            }
               
            location.Updated = DateTime.Now;
            location.FkUpdatedBy = model.UserIdentity.Id;

            switch (location.FkRecordStateTypeId)
            {
                //It's a first version that needs state validation so doesn't need any special permission just needs to be a editor
                case (int)RecordStateTypeEnum.Draft:
                    await locationRepository.UpdateAsync(location);
                    break;
                case (int)RecordStateTypeEnum.PendingApproval:
                    var perr = profiles.FirstOrDefault(p => p.TreeOrganizations.ContainsExt(location.PkLocationId, location.FkOrganizationParent?.PkOrganizationId ?? 0));
                    if (perr == null || !perr.Permissions.ContainsExt((int)PermissionsEnum.Organizaciones_Modificar))
                        return new GenericApiResponse(ErrorCodes.NoPermission);

                    await locationRepository.UpdateAsync(location);
                    break;
                default:
                    break;
            }

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(LocationDeleteModel model)
        {
            var location = await locationRepository.Get()
                                                    .Include(x => x.FkOrganizationParent)
                                                    .Include(x => x.LocationTexts)
                                                    .Include(x => x.LocationExternalSystems)
                                                    .Include(x => x.LocationsOrganizations)
                                                    .FirstOrDefaultAsync(x => x.PkLocationId == model.LocationId && x.PkLocationVersion == model.LocationVersion && !x.Deleted && x.Active && !x.InHistory);
            if (location == null)
                return new GenericApiResponse(ErrorCodes.LocationNotFound);

            if (location.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                return new GenericApiResponse(ErrorCodes.LocationNotInCorrectStateToBeValidated);

            var rstemp = await PermissionsHelper.CheckPermission(model.UserIdentity, location.FkOrganizationParent?.PkOrganizationId ?? 0, new int[] { (int)PermissionsEnum.ReadWrite });
            if (rstemp.Code != ErrorCodes.Success)
                return rstemp;

            await locationRepository.DeleteAsync(location);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> ChangeStateAsync(LocationChangeStateModel model, bool OverridePermission = false)
        {
            var dtNow = DateTime.Now;
            var r = GenericApiResponse.Ok;

            using var transaction = await locationRepository.CreateTransactionAsync();

            try
            {
                var location = await locationRepository.Get()
                                                        .Include(x => x.FkOrganizationParent)
                                                        .Include(x => x.LocationTexts)
                                                        .Include(x => x.FkLocationType).Include(x => x.FkIsland).Include(x => x.FkCounty).Include(x => x.FkParish)
                                                        .Include(x => x.LocationsOrganizations)
                                                        .ThenInclude(x => x.FkOrganizationParent)
                                                        .FirstOrDefaultAsync(x => x.PkLocationId == model.LocationId && x.PkLocationVersion == model.LocationVersion && !x.Deleted && x.Active && !x.InHistory);

                if (location == null)
                    return new GenericApiResponse(ErrorCodes.LocationNotFound);

                switch (model.RecordStateId)
                {
                    case (int)RecordStateTypeEnum.Approved:
                        var (isValid, message) = await ValidateLocation(location);
                        if (!isValid)
                            return new GenericApiResponse(ErrorCodes.rsError, message);

                        if (!OverridePermission)
                        {
                            var rstemp = await PermissionsHelper.CheckPermission(model.UserIdentity, location.FkOrganizationParent?.PkOrganizationId ?? 0, new int[] { (int)PermissionsEnum.Organizaciones_Modificar });
                            if (rstemp.Code != ErrorCodes.Success)
                                return rstemp;
                        }

                        if (location.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                            return new GenericApiResponse(ErrorCodes.LocationNotInCorrectStateToBeValidated);


                        var publishedLocations = await locationRepository.Get()
                                                                                .Include(x => x.LocationTexts)
                                                                                .Include(x => x.LocationsOrganizations)
                                                                                .FirstOrDefaultAsync(l => l.PkLocationId == location.PkLocationId
                                                                                                    && l.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved
                                                                                                    && !l.InHistory
                                                                                                    && l.Active && !l.Deleted);

                        if (publishedLocations != null)
                        {
                            publishedLocations.FkRecordStateTypeId = (int)RecordStateTypeEnum.History;
                            publishedLocations.Updated = dtNow;
                            publishedLocations.FkUpdatedBy = model.UserIdentity.Id;
                            publishedLocations.InHistory = true;

                            publishedLocations.LocationsOrganizations.Where(d => d.ObsoletedDate == null).ForEach(d =>
                            {
                                d.ObsoletedDate = dtNow;
                            });

                            await locationRepository.UpdateAsync(publishedLocations);
                        }

                        location.FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved;
                        location.ApprovedDate = dtNow;
                        location.FkApprovedBy = model.UserIdentity.Id;
                        location.ApprovedVersion = (publishedLocations?.ApprovedVersion ?? 0) + 1;

                        location.LocationsOrganizations.Where(d => d.ApprovedDate == null).ForEach(d =>
                        {
                            d.ApprovedDate = dtNow;
                        });

                        await locationRepository.UpdateAsync(location);

                        try
                        {
                            await this.elasticSearchService.CreateOrUpdateAsync(location);
                        }
                        catch (Exception e)
                        {
                            Logger.Log.OnError(e);
                        }

                        // Create an Async Process that will add a queue, it will be executed automatically outside this context
                        try
                        {
                            KafkaHelper.AddToQueue("Locations", System.Text.Json.JsonSerializer.Serialize(new { location.PkLocationId, location.PkLocationVersion, location .Code}));
                        }
                        catch (Exception e)
                        {
                            Logger.Log.OnError(e);
                        }

                        break;
                    case (int)RecordStateTypeEnum.Extinct:

                        var rstemp2 = await PermissionsHelper.CheckPermission(model.UserIdentity, location.FkOrganizationParent?.PkOrganizationId ?? 0, new int[] { (int)PermissionsEnum.Organizaciones_Modificar });
                        if (rstemp2.Code != ErrorCodes.Success)
                            return rstemp2;

                        if (location.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                            return new GenericApiResponse(ErrorCodes.LocationNotInCorrectStateToBeValidated);

                        if (model.EndDate == null || model.EndDate > DateTime.Now)
                            return new GenericApiResponse(ErrorCodes.LocationInvalidEndDate);

                        if (!await ValidateForExtinction(location))
                            return new GenericApiResponse(ErrorCodes.LocationCannotBeObsoleted);

                        location.FkRecordStateTypeId = (int)RecordStateTypeEnum.Extinct;
                        location.Updated = dtNow;
                        location.FkUpdatedBy = model.UserIdentity.Id;
                        location.EndDate = model.EndDate;

                        await locationRepository.UpdateAsync(location);

                        break;
                    default:
                        return new GenericApiResponse(ErrorCodes.StateNotDefineHandlerNotCreated);
                }

                await transaction?.CommitAsync();
                return r;
            }
            catch (Exception e)
            {
                Logger.Log.OnError(e);
                throw;
            }
        }

        public async Task<GenericApiResponse> GetHistoryAsync(LocationGetHistoryModel model)
        {
            //PERMISSIONS
            var (dcode, _) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (dcode != ErrorCodes.Success)
                return new GenericApiResponse(ErrorCodes.UnknowError);

            var entity = locationRepository.Select()
                                              .Where(x => x.PkLocationId == model.LocationId && x.ApprovedDate != null && !x.Deleted && x.Active)
                                              .AsQueryable();

            var response = new GenericApiResponse(ErrorCodes.Success);
            response.Data = await entity.Select(o => new LocationGetHistoryResultModel
            {
                LocationId = o.PkLocationId,
                LocationVersion = o.PkLocationVersion,
                LocationApprovedDate = (DateTime)o.ApprovedDate,
            }).ToListAsync();

            return response;
        }

        public async Task<GenericApiResponse> CloneAsync(LocationCloneModel model)
        {
            var newLocation = await CreateDraftFrom(new IdVersion(model.LocationId, model.LocationVersion), model.UserIdentity.Id, true);

            if (newLocation == null)
                return new GenericApiResponse(ErrorCodes.LocationNotFound);

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new { Id = newLocation.PkLocationId, Version = newLocation.PkLocationVersion, Code = newLocation.Code }
            };
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
                return null;

            var q = locationRepository.Select()
                                      .Include(x => x.LocationTexts)
                                      .Where(o => !o.Deleted)
                                      .Where((o) => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved : o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved || o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft);
            return await q.Select(e => new Filter()
            {
                Id3 = new IdVersion((int?)e.PkLocationId, (int?)e.PkLocationVersion),
                Name = e.LocationTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                State = (int?)e.FkRecordStateTypeId
            }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Validates if a Location has the associations and informations needed to be published
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private async Task<(bool isValid,string message)> ValidateLocation(Location location)
        {
            if (location == null)
                return (false, "Location object is null");

            if (!location.FkLocationTypeId.HasValue)
                return (false, "Location Type Id is null");

            if (location.FkOrganizationParent?.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                return (false, "Organization Parent must be a published object");

            if (!location.StartDate.HasValue)
                return (false, "Start Date is null");
            if (location.StartDate.Value < location.FkOrganizationParent.StartDate!.Value)
                return (false, "Start Date cannot be inferior than Organization StartDate");

            if (location.EndDate.HasValue)
            {
                if (location.EndDate.Value <= location.StartDate!.Value)
                    return (false, "End Date cannot be inferior or equal than Organization StartDate");
            }

            if (!location.FkIslandId.HasValue)
                return (false, "Island Id is null");

            if (!location.FkCountyId.HasValue)
                return (false, "County Id is null");

            if (!location.FkParishId.HasValue)
                return (false, "Parish Id is null");

            if (String.IsNullOrEmpty(location.Address))
                return (false, "Address is null or empty");

            if (String.IsNullOrEmpty(location.ZipCode))
                return (false, "ZipCode is null or empty");

            if (String.IsNullOrEmpty(location.Locality))
                return (false, "Locality is null or empty");

            await Task.CompletedTask;

            return (true, String.Empty);
        }

        /// <summary>
        /// Validation for ObsoleteState
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        private async Task<bool> ValidateForExtinction(Location location)
        {
            await Task.CompletedTask;

            return true;
        }

        private async Task<Location> CreateDraftFrom(IdVersion location,int UserId, bool newObj = false)
        {
            var oldLocation = await locationRepository.Select()
                                                   .Include(x => x.FkOrganizationParent)
                                                   .Include(x => x.LocationTexts)
                                                   .Include(x => x.LocationExternalSystems)
                                                   .Include(x => x.Addresses)
                                                   .Include(x => x.LocationsOrganizations)
                                                   .FirstOrDefaultAsync(o => o.PkLocationId == location.Id && o.PkLocationVersion == location.Version);

            if (oldLocation == null)
                return null;

            var newLocation = await locationRepository.CloneAsync(oldLocation);

            if (newObj)
            {
                newLocation.PkLocationId = await fnSequenceRepository.GetNextValueAsync($"location_sequence");
                newLocation.PkLocationVersion = 1;
                newLocation.Code = await GenerateNewCode();
            }
            else
                newLocation.PkLocationVersion = await locationRepository.Select().Where(x => x.PkLocationId == location.Id).MaxAsync(x => x.PkLocationVersion) + 1;

            newLocation.Created = DateTime.Now;
            newLocation.FkCreatedBy = UserId;

            //RESET
            newLocation.Updated = null;
            newLocation.FkUpdatedBy = null;
            newLocation.ApprovedDate = null;
            newLocation.FkApprovedBy = null;
            newLocation.ApprovedVersion = null;
            newLocation.InHistory = false;
            newLocation.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;

            await locationRepository.AddAsync(newLocation, true);

            //RELAÇÃO COM AS TRADUÇÕES
            foreach (var t in oldLocation.LocationTexts)
            {
                t.PkLocationTextId = 0;
                t.FkLocationVersion = newLocation.PkLocationVersion;
                newLocation.LocationTexts.Add(t);
            }

            foreach (var t in oldLocation.LocationExternalSystems)
            {
                t.PkLocationExternalId = 0;
                t.FkLocationVersion = newLocation.PkLocationVersion;
                newLocation.LocationExternalSystems.Add(t);
            }

            foreach (var t in oldLocation.Addresses)
            {
                t.PkAddressId = 0;
                t.FkLocationVersion = newLocation.PkLocationVersion;
                newLocation.Addresses.Add(t);
            }

            if (!newObj)
            {
                foreach (var t in oldLocation.LocationsOrganizations)
                {
                    t.FkLocationVersion = newLocation.PkLocationVersion;
                    t.CreatedDate = DateTime.Now;
                    t.ApprovedDate = null;
                    t.ObsoletedDate = null;
                    newLocation.LocationsOrganizations.Add(t);
                }
            }

            await locationRepository.UpdateAsync(newLocation);

            return newLocation;
        }

        #endregion
    }


}
