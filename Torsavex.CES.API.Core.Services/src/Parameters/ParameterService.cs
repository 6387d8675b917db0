/*
 * Reads, searches, edits and fetches system parameters through the repository, with a cache in
 * CacheManager.Parameters keyed by parameter name. Each typed getter returns the cached value for
 * its enum name. On a miss it loads the row whose Name equals that enum name and converts its
 * Value. UpdateAsync saves the entity and then overwrites that cache entry, so the getters pick up
 * the new value. ClearParametersInRedisAsync drops the entry for every enum member, forcing
 * reloads. SearchAsync checks the caller's sort string against ParameterResultModel before
 * building a filtered, projected and sorted query for PagingModel.
 */
using Torsavex.CES.API.Core.Data.Entities.Parameters;
using Torsavex.CES.API.Core.Data.Interfaces.Parameters;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Parameters
{
    public class ParameterService : IParameterService
    {
        private readonly IParameterRepository parameterRepository;
        public ParameterService(IParameterRepository parameterRepository)
        {
            this.parameterRepository = parameterRepository;
        }
        /// <summary>
        /// On a miss, FirstOrDefaultAsync yields null when no row has this name, so reading Value
        /// throws instead of returning a default.
        /// </summary>
        public async Task<int> TokenTimeout()
        {
            return await CacheManager.Parameters.GetIfNotCreateAsync(ParameterEnum.TokenTimeout.ToString(), async () =>
            {
                return Convert.ToInt32((await parameterRepository.Select().FirstOrDefaultAsync(p => p.Name.Equals(ParameterEnum.TokenTimeout.ToString()))).Value);
            });
        }
        public async Task<int> HierarchicalMaxLevel()
        {
            return await CacheManager.Parameters.GetIfNotCreateAsync(
                ParameterEnum.HierarchicalMaxLevel.ToString(),
                async () => Convert.ToInt32((await parameterRepository.Select().FirstOrDefaultAsync(p => p.Name.Equals(ParameterEnum.HierarchicalMaxLevel.ToString()))).Value)
            );
        }
        public async Task<int> DuplicateThreshold()
        {
            return await CacheManager.Parameters.GetIfNotCreateAsync(
               ParameterEnum.DuplicateThreshold.ToString(),
               async () => Convert.ToInt32((await parameterRepository.Select().FirstOrDefaultAsync(p => p.Name.Equals(ParameterEnum.DuplicateThreshold.ToString()))).Value)
           );
        }

        /// <summary>
        /// Convert.ToDateTime parses with the current culture, the same culture DateTime.TryParse
        /// uses when UpdateAsync checks DateTime values.
        /// </summary>
        public async Task<DateTime> ProjectStartDate()
        {
            return await CacheManager.Parameters.GetIfNotCreateAsync(
               ParameterEnum.ProjectStartDate.ToString(),
               async () => Convert.ToDateTime((await parameterRepository.Select().FirstOrDefaultAsync(p => p.Name.Equals(ParameterEnum.ProjectStartDate.ToString()))).Value)
           );
        }

        /// <summary>
        /// Keys are the enum member names, the same keys the typed getters use, so each getter
        /// reloads from the repository on its next call.
        /// </summary>
        public async Task ClearParametersInRedisAsync()
        {
            foreach (var item in (ParameterEnum[])Enum.GetValues(typeof(ParameterEnum)))
            {
                await CacheManager.Parameters.DeleteAsync(item.ToString());
            }
        }

        public async Task<GenericApiResponse> SearchAsync(ParameterSearchModel model)
        {
            var sortBy = model.SortBy;
            // Any string failing IsValidSortBy is replaced, so the string-based OrderBy below only
            // ever gets known property names and directions.
            if (string.IsNullOrEmpty(model.SortBy) || !IsValidSortBy(model.SortBy))
            {
                sortBy = "ParameterId desc";
            }

            var paging = new PagingModel<ParameterResultModel>(model.PageNumber, model.PageSize);

            // The query is only built and assigned to paging.QueryAsync inside this callback; the
            // paging object itself is returned as the response Data.
            await paging.ExecuteAsync(async () =>
            {
                // Soft-deleted rows are excluded, but inactive ones are kept, unlike GetAsync.
                var queryFilters = parameterRepository.Select().Where(x => !x.Deleted);

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matches a substring of the name in the user's language only; LIKE treats %
                    // or _ typed in the search text as wildcards.
                    queryFilters = queryFilters.Where(p => p.ParametersTexts.Any(e => e.Language == model.UserIdentity.Language
                                                     && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }

                paging.QueryAsync = queryFilters.AsQueryable()
               .Select(p => new ParameterResultModel
               {
                   ParameterId = p.PkParameterId,
                   Name = p.ParametersTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Name,
                   Description = p.ParametersTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Description,
                   Value = p.Value,
                   Unity = p.Unity,
                   Group = p.Group,
                   Field = p.Field,
                   Notes = p.Notes,
               })
               .OrderBy(sortBy);
            });

            return new GenericApiResponse() { Code = ErrorCodes.OperationSuccess, Description = string.Empty, Data = paging };
        }

        /// <summary>
        /// Each comma-separated part must hold a property name of ParameterResultModel, matched
        /// case-insensitively, plus an optional direction. For example, "name ASC, value" passes.
        /// "Name desc x" fails with three tokens, and "Name," fails because its empty second part
        /// has zero tokens.
        /// </summary>
        private static bool IsValidSortBy(string sortBy)
        {
            foreach (var part in sortBy.Split(','))
            {
                var tokens = part.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0 || tokens.Length > 2)
                {
                    return false;
                }
                if (typeof(ParameterResultModel).GetProperty(tokens[0], BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance) == null)
                {
                    return false;
                }
                if (tokens.Length == 2
                    && !tokens[1].Equals("asc", StringComparison.OrdinalIgnoreCase)
                    && !tokens[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
                    && !tokens[1].Equals("ascending", StringComparison.OrdinalIgnoreCase)
                    && !tokens[1].Equals("descending", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        public async Task<GenericApiResponse> UpdateAsync(ParameterUpdateModel model)
        {
            // Unlike GetAsync, this lookup does not filter on Deleted or Active, so inactive or
            // deleted rows can still be edited.
            var parameter = await parameterRepository.Get()
                                                     .Include(x => x.ParametersTexts)
                                                     .FirstOrDefaultAsync(x => x.PkParameterId == model.ParameterId);

            if (parameter == null)
            {
                return new GenericApiResponse(ErrorCodes.ValidationInvalidParameter);
            }

            // Only Int and DateTime units are checked; any other unit stores the value unchecked.
            // Int is checked in int range, as the cached getters read it with Convert.ToInt32.
            switch (model.Unity)
            {
                // Both guarded cases share one return; a matching unit whose value parses falls
                // out of the switch and is saved.
                case (int)ParameterTypeEnum.Int when !int.TryParse(model.Value, out _):
                case (int)ParameterTypeEnum.DateTime when !DateTime.TryParse(model.Value, out _):
                    return new GenericApiResponse(ErrorCodes.InvalidParameterValue);
            }
            
            parameter.Value = model.Value;
            parameter.Unity = model.Unity;
            parameter.Group = model.Group;
            parameter.Field = model.Field;
            parameter.Notes = model.Notes;

            // Copying to a list first lets items be removed without modifying the collection being
            // enumerated, which would throw.
            foreach (var t in parameter.ParametersTexts.ToList()) {
                parameter.ParametersTexts.Remove(t);
            }

            // Texts are replaced wholesale, so a null Texts leaves the parameter with no texts at
            // all.
            if (model.Texts != null)
            {
                foreach (var t in model.Texts) {
                    parameter.ParametersTexts.Add(new ParametersText { 
                        Language = t.Language, 
                        Name = t.Name, 
                        Description = t.Description 
                    });
                }
            }

            // Local server time, not UTC.
            parameter.Updated = DateTime.Now;
            parameter.FkUpdatedBy = model.UserIdentity.Id;

            await parameterRepository.UpdateAsync(parameter);

            // The new Value is written under the parameter's Name. That name is the enum name the
            // getters use as their key, so they return the update without a reload.
            await CacheManager.Parameters.SetAsync(parameter.Name, parameter.Value);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> GetAsync(ParameterGetModel model)
        {
            // Only active, non-deleted parameters are returned, and their texts in every language
            // are included.
            var parameter = await parameterRepository.Select()
                                          .Include(x => x.ParametersTexts)
                                          .FirstOrDefaultAsync(x => x.PkParameterId == model.ParameterId && x.Deleted == false && x.Active == true);

            if (parameter == null)
            {
                return new GenericApiResponse(ErrorCodes.ValidationInvalidParameter);
            }

            var result = new ParameterGetResultModel
            {
                ParameterId = parameter.PkParameterId,
                Name = parameter.Name,
                Field = parameter.Field,
                Group = parameter.Group,
                Notes = parameter.Notes,
                Unity = parameter.Unity,
                Value = parameter.Value,
                Texts = parameter.ParametersTexts.Select(t => new ParameterTextModel { 
                                                 Name = t.Name, 
                                                 Description = t.Description,
                                                 Language = t.Language
                                             })
            };

            return new GenericApiResponse(ErrorCodes.OperationSuccess) { Data = result };
        }
    }
}
