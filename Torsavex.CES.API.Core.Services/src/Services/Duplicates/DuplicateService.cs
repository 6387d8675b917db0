/*
 * Flags likely duplicates of an organization, service, point of care, document or location by
 * comparing its name with the approved records of the same kind. CheckForDuplicatesAsync chooses
 * the kind by type pattern and builds a query of other approved records that pass a name predicate
 * made from the words of the name. CheckAsync then scores each candidate with a normalized
 * Levenshtein similarity against a percentage threshold from the parameter service. When matches
 * are found, a hash of the match list is cached under a new GUID key that is returned with them.
 * Resubmitting that key as Override yields Ok only if the recomputed list hashes the same.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Duplicates;

public class DuplicateService : IDuplicateService
{
    private readonly IParameterService parameterService;
    private readonly IOrganizationRepository organizationRepository;
    private readonly IServiceRepository serviceRepository;
    private readonly IPointOfCareRepository pointOfCareRepository;
    private readonly IDocumentRepository documentRepository;
    private readonly ILocationRepository locationRepository;

    public DuplicateService(
        IOrganizationRepository organizationRepository,
        IServiceRepository serviceRepository,
        IPointOfCareRepository pointOfCareRepository,
        IDocumentRepository documentRepository,
        ILocationRepository locationRepository,
        IParameterService parameterService
        )
    {
        this.organizationRepository = organizationRepository;
        this.serviceRepository = serviceRepository;
        this.pointOfCareRepository = pointOfCareRepository;
        this.documentRepository = documentRepository;
        this.locationRepository = locationRepository;
        this.parameterService = parameterService;
    }

    /// <summary>
    /// Override is the key from an earlier duplicate response, or null or empty on a first check. A
    /// null obj, or any type other than the five below, matches no pattern and falls through to Ok
    /// without querying. Only the first matching pattern runs, and its result is returned directly.
    /// </summary>
    public async Task<GenericApiResponse> CheckForDuplicatesAsync<T>(T obj, string Override)
    {
        if (obj is Organization organization)
            return await CheckAsync<Organization>(organization.Name, Override, async () => {

                // Splitting on a single space turns repeated spaces into empty entries that still
                // reach the predicate builder; a null Name throws here.
                string[] words = organization.Name.Split(' ');

                var list = organizationRepository
                    .Select()
                    .Where(o => o.PkOrganizationId != organization.PkOrganizationId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(PredicateHelper.LikeInOrganizationName(words))
                    .Select(o => new TaskResultModel()
                    {
                        ObjectTypeId = 2,
                        Id = new IdVersion(o.PkOrganizationId, o.PkOrganizationVersion),
                        Name = o.Name,
                        Organization = new IdVersion(o.FkOrganizationParent.PkOrganizationId, o.FkOrganizationParent.PkOrganizationVersion),
                        Code = o.Code,
                        RecordStateTypeId = (int)o.FkRecordStateTypeId
                    });

                return list;
            });

        if (obj is Service service)
            return await CheckAsync<Service>(service.Name, Override, async () => {


                string[] words = service.Name.Split(' ');

                var list = serviceRepository
                    .Select()
                    .Where(o => o.PkServiceId != service.PkServiceId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(PredicateHelper.LikeInServiceName(words))
                    .Select(o => new TaskResultModel()
                    {
                        ObjectTypeId = 3,
                        Id = new IdVersion(o.PkServiceId, o.PkServiceVersion),
                        Name = o.Name,
                        Organization = new IdVersion(o.FkOrganizationParent.PkOrganizationId, o.FkOrganizationParent.PkOrganizationVersion),
                        Code = o.Code,
                        RecordStateTypeId = (int)o.FkRecordStateTypeId
                    });

                return list;
            });

        // The global-qualified name pins the entity type, which has the same name as its
        // namespace.
        if (obj is global::Torsavex.CES.API.Core.Data.Entities.PointsOfCare.PointsOfCare poc)
            return await CheckAsync<global::Torsavex.CES.API.Core.Data.Entities.PointsOfCare.PointsOfCare>(poc.Name, Override, async () => {

                string[] words = poc.Name.Split(' ');

                var list = pointOfCareRepository
                    .Select()
                    .Where(o => o.PkPointOfCareId != poc.PkPointOfCareId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(PredicateHelper.LikeInPointsOfCareName(words))
                    .Select(o => new TaskResultModel()
                    {
                        ObjectTypeId = 4,
                        Id = new IdVersion(o.PkPointOfCareId, o.PkPointOfCareVersion),
                        Name = o.Name,
                        Organization = new IdVersion(o.FkOrganizationParent.PkOrganizationId, o.FkOrganizationParent.PkOrganizationVersion),
                        Code = o.Code,
                        RecordStateTypeId = (int)o.FkRecordStateTypeId
                    });

                return list;

            });

        if (obj is Document document)
            return await CheckAsync<Document>(document.Name, Override, async () => {

                string [] words = document.Name.Split(' ');

                var list = documentRepository
                    .Select()
                    .Where(o => o.PkDocumentId != document.PkDocumentId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(PredicateHelper.LikeInDocumentName(words))
                    .Select(o => new TaskResultModel()
                    {
                        ObjectTypeId = 5,
                        Id = new IdVersion(o.PkDocumentId, o.PkDocumentVersion),
                        Name = o.Name,
                        Organization = new IdVersion(o.FkOrganizationParent.PkOrganizationId, o.FkOrganizationParent.PkOrganizationVersion),
                        Code = o.Code,
                        RecordStateTypeId = (int)o.FkRecordStateTypeId
                    });

                return list;

            });

        if (obj is Location location)
            return await CheckAsync<Location>(location.Name, Override, async () => {

                string[] words = location.Name.Split(' ');

                var list = locationRepository
                    .Select()
                    .Where(o => o.PkLocationId != location.PkLocationId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                    .Where(PredicateHelper.LikeInLocationName(words))
                    .Select(o => new TaskResultModel()
                    {
                        ObjectTypeId = 6,
                        Id = new IdVersion(o.PkLocationId, o.PkLocationVersion),
                        Name = o.Name,
                        Organization = new IdVersion(o.FkOrganizationParent.PkOrganizationId, o.FkOrganizationParent.PkOrganizationVersion),
                        Code = o.Code,
                        RecordStateTypeId = (int)o.FkRecordStateTypeId
                    });

                return list;

            });

        return GenericApiResponse.Ok;

    }

    /// <summary>
    /// The type parameter T is not used in the body. The callback's lambdas contain no await, so
    /// they return already completed tasks, and the query runs only when the foreach below
    /// enumerates it.
    /// </summary>
    private async Task<GenericApiResponse> CheckAsync<T>(string Name, string Override, Func<Task<IQueryable<TaskResultModel>>> callback)
    {

        IList<TaskResultModel> newListDuplicates = Enumerable.Empty<TaskResultModel>().ToList();

        // The threshold is treated as a percentage, since it is compared with similarity
        // multiplied by 100.
        var DuplicateThreshold = await this.parameterService.DuplicateThreshold();

        foreach (var item in (await callback()))
        {
            // Whole names are compared, not single words. For example, "Clinic" against "Clinics"
            // has distance 1 over a maximum length of 7, so 1 - 1/7 = 0.857, giving 85.71.
            var Probability = CalculateSimilarity(Name, item.Name) * 100;
            // The test is strict, so a score equal to the threshold is not a duplicate. Rounding
            // happens only after this test, so 80.004 passes a threshold of 80 and is then stored
            // as 80.
            if (Probability > DuplicateThreshold)
            {
                Log.OnInfo($"Duplicate Search -> 1st ({Name}) 2nd ({item.Name}) : {Probability}%");
                item.DuplicateProbability = double.Round(Probability,2);
                newListDuplicates.Add(item);
            }
        }

        // With no matches the result is Ok, and any Override key passed in is left in the cache
        // unread.
        if (newListDuplicates.Any())
        {
            if (string.IsNullOrEmpty(Override))
            {
                // A fresh GUID ties this exact match list to the caller; the cache keeps only its
                // hash, not the list itself.
                string key = Guid.NewGuid().ToString();
                await CacheManager.DuplicatesKeys.SetAsync(key, newListDuplicates.Hash());
                return new GenericApiResponse(ErrorCodes.SUCCESS_CHECK_DUPLICATELS)
                {
                    Data = new { key, result = newListDuplicates }
                };
            }
            else
            {
                // GetDeleteAsync removes the entry as it reads it, so each key can confirm at most
                // one resubmission.
                var hashOld = await CacheManager.DuplicatesKeys.GetDeleteAsync(Override);

                // A missing or expired key, or a match list that has changed since the key was
                // issued, leads to a new key and the new list. When the hashes are equal, control
                // falls through to Ok, and the caller's confirmation is accepted.
                if (string.IsNullOrEmpty(hashOld) || !hashOld.Equals(newListDuplicates.Hash()))
                {

                    string key = Guid.NewGuid().ToString();
                    await CacheManager.DuplicatesKeys.SetAsync(key, newListDuplicates.Hash());
                    return new GenericApiResponse(ErrorCodes.SUCCESS_CHECK_DUPLICATELS)
                    {
                        Data = new { key, result = newListDuplicates }
                    };

                }
            }
        }
        

        return GenericApiResponse.Ok;
    }


    #region percentual...

    /// <summary>
    /// Returns a value from 0 to 1. Null or empty input gives 0, and identical strings give 1.
    /// Because the distance never exceeds the longer length, 1 - distance/maxLength cannot go
    /// negative. The comparison ignores case, although the equality shortcut is case-sensitive.
    /// </summary>
    public static double CalculateSimilarity(string source, string target)
    {
        if ((source == null) || (target == null)) return 0.0;
        if ((source.Length == 0) || (target.Length == 0)) return 0.0;
        if (source == target) return 1.0;

        int stepsToSame = LevenshteinDistance(source.ToLowerInvariant(), target.ToLowerInvariant());
        return (1.0 - ((double)stepsToSame / (double)Math.Max(source.Length, target.Length)));

    }

    /// <summary>
    /// Computes the edit distance with two rows instead of a full matrix, using O(target length)
    /// memory and O(source × target) time. Entry j of v0 holds the distance between the first i
    /// characters of source and the first j characters of target. For example, "kitten" against
    /// "sitting" gives 3.
    /// </summary>
    private static int LevenshteinDistance(string source, string target)
    {
        if (source == target) return 0;
        if (source.Length == 0) return target.Length;
        if (target.Length == 0) return source.Length;

        var v0 = new int[target.Length + 1];
        var v1 = new int[target.Length + 1];

        // Row zero reads 0, 1, 2 and so on: turning an empty prefix into j characters takes j
        // insertions.
        for (var i = 0; i < v0.Length; i++) v0[i] = i;

        for (var i = 0; i < source.Length; i++)
        {
            // Turning the first i+1 characters of source into an empty target takes i+1 deletions.
            v1[0] = i + 1;

            for (var j = 0; j < target.Length; j++)
            {
                var cost = source[i] == target[j] ? 0 : 1;
                // The three terms are an insertion (left cell), a deletion (cell above) and a
                // substitution or match (diagonal cell), and the cheapest one is kept.
                v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
            }

            // The finished row becomes the previous row for the next character of source.
            for (var j = 0; j < v0.Length; j++) v0[j] = v1[j];
        }

        // The empty-source guard above ensures the outer loop ran at least once, so v1 holds the
        // final row.
        return v1[target.Length];

    }


    #endregion


}
