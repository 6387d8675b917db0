/*
 * Manages profiles and their permission links through one profile repository: paged search, lookup
 * by id, create, update, soft delete and an id/name list for dropdowns. Read paths project
 * entities into ProfileResultModel or Filter. Write paths build or edit a Profile and its
 * ProfilesPermissions collection in memory, then hand it to the repository to persist. Create and
 * update share AddPermission, which appends five fixed permissions when a permission list is
 * supplied. Every method except GetListAsync wraps its result in a GenericApiResponse carrying an
 * ErrorCodes value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Interfaces.Profiles;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Profiles;
using Torsavex.CES.API.Core.Services.Interfaces.Profiles;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Profiles
{
    /// <summary>
    /// Profiles Service
    /// </summary>
    public class ProfilesService : IProfilesService
    {
        /// <summary>
        /// Read paths query through Select(), while update and delete load through Get() because
        /// they modify the returned entity.
        /// </summary>
        private readonly IProfileRepository profileRepository;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profileRepository"> Profile repository </param>
        public ProfilesService(IProfileRepository profileRepository)
        {
            this.profileRepository = profileRepository;
        }

        /// <summary>
        /// Search Profiles
        /// </summary>
        /// <param name="model"> Profile Get Filters Model </param>
        /// <returns>Paging model</returns>
        public async Task<GenericApiResponse> SearchAsync(ProfileSearchModel model)
        {
            string sortBy = model.SortBy;

            // The sort string is passed to the string-based OrderBy below, so it names
            // ProfileResultModel properties; with no sort given, the highest ProfileId comes
            // first.
            if (string.IsNullOrEmpty(model.SortBy)) { sortBy = "ProfileId desc"; }

            // The callback below only builds the query and assigns it to QueryAsync, so running
            // and slicing it is left to PagingModel.
            var paging = new PagingModel<ProfileResultModel>(model.PageNumber, model.PageSize);

            //QUERY BUILDER
            await paging.ExecuteAsync(async () =>
            {
                // Soft-deleted profiles are excluded before any other filter is applied.
                var query = profileRepository.Select().Include(x => x.ProfilesPermissions).Where(x => !x.Deleted);
                // A null or empty id list applies no id filter rather than matching nothing.
                if (model.ProfilesIds != null && model.ProfilesIds.Any())
                {
                    query = query.Where(e => model.ProfilesIds.Contains(e.PkProfileId));
                }
                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Matches a substring anywhere in the name, so "adm" matches "Super Admin";
                    // any % or _ typed in Name keeps its LIKE meaning.
                    query = query.Where(e => EF.Functions.Like(e.Name, "%" + model.Name + "%"));
                }
                // A null Active returns active and inactive profiles alike.
                if (model.Active.HasValue)
                {
                    query = query.Where(e => e.Active == model.Active);
                }
                if (model.Deleted.HasValue)
                {
                    query = query.Where(e => e.Deleted == model.Deleted);
                }
                
                // Permissions holds only the permission ids, read through the ProfilesPermissions
                // navigation included above.
                paging.QueryAsync = query.AsQueryable().Select(e => new ProfileResultModel
                {
                    ProfileId = e.PkProfileId,
                    Name = e.Name,
                    Active = e.Active,
                    Deleted = e.Deleted,
                    Permissions = e.ProfilesPermissions.Select(p => p.FkPermissionId)
                }).OrderBy(sortBy);
            });

            // The response is Ok even when no profile matches, and an empty page is returned.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        /// <summary>
        /// Method responsible for getting a especific profile
        /// </summary>
        /// <param name="model"> Profile Get Filters Model </param>
        /// <returns></returns>
        public async Task<GenericApiResponse> GetAsync(ProfileGetModel model)
        {
            // Unlike search, this lookup does not exclude soft-deleted profiles, so they are
            // returned with Deleted = true.
            var profile = await profileRepository.Select().Include(x => x.ProfilesPermissions).FirstOrDefaultAsync(x => x.PkProfileId == model.ProfileId);
            if (profile == null)
            {
                return new GenericApiResponse(ErrorCodes.ProfileNotFound);
            }

            var response = new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new ProfileResultModel
                {
                    ProfileId = profile.PkProfileId,
                    Name = profile.Name,
                    Active = profile.Active,
                    Deleted = profile.Deleted,
                    Permissions = profile.ProfilesPermissions.Select(p => p.FkPermissionId)
                }
            };

            return response;
        }

        /// <summary>
        /// Method responsible for creating profile
        /// </summary>
        /// <param name="model"> Profile Create Model </param>
        /// <returns></returns>
        public async Task<GenericApiResponse> CreateAsync(ProfileCreateModel model)
        {
            // model.UserIdentity must be set, because its Id is read here and again for each
            // permission row.
            Profile profile = new()
            {
                Name = model.Name,
                Active = model.Active,
                FkCreatedBy = model.UserIdentity.Id
            };

            // A null list leaves the profile without permissions and skips the five fixed ones,
            // whereas an empty list still receives the five.
            if (model.Permissions != null)
            {
                // Ids are added as given, without checking for repeats within the request.
                foreach (var permission in model.Permissions)
                {
                    profile.ProfilesPermissions.Add(new ProfilesPermission
                    {
                        FkPermissionId = permission,
                        Created = DateTime.Now,
                        FkCreatedBy = model.UserIdentity.Id
                    });
                }

                // AddPermission skips ids already present, so a request of [7] yields 7 plus the
                // five fixed ids, and a fixed id sent by the caller is not added twice.
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.UsersPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.AdminMapPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.ProfilesPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.MerchantsPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.CompaniesPermissions, model.UserIdentity.Id);

            }

            // The id returned below is read from the entity after this call, so it relies on the
            // save filling PkProfileId.
            await profileRepository.AddAsync(profile, true);

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = profile.PkProfileId
            };
        }

        /// <summary>
        /// Method responsible for updating profile
        /// </summary>
        /// <param name="model"> Profile Update Model </param>
        /// <returns></returns>
        public async Task<GenericApiResponse> UpdateAsync(ProfileUpdateModel model)
        {
            // Permissions are loaded with the profile so that the existing links can be diffed
            // against the request.
            var profile = await profileRepository.Get().Include(x => x.ProfilesPermissions).FirstOrDefaultAsync(x => x.PkProfileId == model.ProfileId);
            if (profile == null)
            {
                return new GenericApiResponse(ErrorCodes.ProfileNotFound);
            }
            // Profile 1 cannot be edited; because this check comes after the lookup, an unknown id
            // still gets ProfileNotFound.
            if (profile.PkProfileId == 1)
            {
                return new GenericApiResponse(ErrorCodes.ProfileSuperAdminCantUpdate);
            }

            profile.Name = model.Name;
            profile.Active = model.Active;

            // Snapshot of the current ids, taken before the collection changes, so that both
            // Except calls compare against the original state.
            var profilePermissions = profile.ProfilesPermissions.Select(pp => pp.FkPermissionId).ToList();
            if (model.Permissions != null && model.Permissions.Any())
            {                
                // Worked example: current {1,2,3} and requested {2,4} remove 1 and 3 and add 4;
                // the fixed five are then re-added if the removal dropped them.
                var toRemove = profilePermissions.Except(model.Permissions);
                // Materialized so the removal loop does not alter the collection the Where is
                // reading.
                var pProfilesToRemove = profile.ProfilesPermissions.Where(pp => toRemove.Contains(pp.FkPermissionId)).ToList();
                foreach (var item in pProfilesToRemove)
                {
                    profile.ProfilesPermissions.Remove(item);
                }

                foreach (var permission in model.Permissions.Except(profilePermissions))
                {
                    profile.ProfilesPermissions.Add(new ProfilesPermission
                    {
                        FkPermissionId = permission,
                        Created = DateTime.Now,
                        FkCreatedBy = model.UserIdentity.Id
                    });
                }

                AddPermission(profile.ProfilesPermissions, PermissionsEnum.UsersPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.AdminMapPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.ProfilesPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.MerchantsPermissions, model.UserIdentity.Id);
                AddPermission(profile.ProfilesPermissions, PermissionsEnum.CompaniesPermissions, model.UserIdentity.Id);
            }
            else
            {
                // A null or empty request removes every link, the fixed five included.
                profile.ProfilesPermissions.Clear();
            }

            // The audit fields record the editor; the same pattern is used by delete.
            profile.Updated = DateTime.Now;
            profile.FkUpdatedBy = model.UserIdentity.Id;

            await profileRepository.UpdateAsync(profile);
            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Method responsible for deleting pofile
        /// </summary>
        /// <param name="model"> Profile Delete Model </param>
        /// <returns></returns>
        public async Task<GenericApiResponse> DeleteAsync(ProfileDeleteModel model)
        {
            // An already deleted profile is reported as not found; UsersProfiles is loaded for the
            // reference check below.
            var profile = await profileRepository.Get().Include(b => b.UsersProfiles).FirstOrDefaultAsync(x => x.PkProfileId == model.ProfileId && !x.Deleted);
            if (profile == null)
            {
                return new GenericApiResponse(ErrorCodes.ProfileNotFound);
            }
            // Any linked user blocks deletion. This runs before the id 1 check, so profile 1 with
            // users returns ProfileHasReferences.
            if (profile.UsersProfiles.Any())
            {
                return new GenericApiResponse(ErrorCodes.ProfileHasReferences);
            }
            if (profile.PkProfileId == 1)
            {
                return new GenericApiResponse(ErrorCodes.ProfileSuperAdminCantUpdate);
            }

            // Soft delete: the row and its permission links stay, and search and the dropdown list
            // then skip it.
            profile.Deleted = true;
            profile.Updated = DateTime.Now;
            profile.FkUpdatedBy = model.UserIdentity.Id;

            await profileRepository.UpdateAsync(profile);
            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Get list of the profile for dropdown
        /// </summary>
        /// <returns>profile list</returns>
        public async Task<List<Filter>> GetListAsync()
        {
            // Lists inactive profiles too, since only Deleted is filtered; Distinct applies to Id
            // and Name pairs, and the result is ordered by Name.
            return await profileRepository.Select()
                   .Where(o => o.Deleted == false)
                   .Select(e =>
                       new Filter()
                       {
                           Id = e.PkProfileId,
                           Name = e.Name
                       }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }

        /// <summary>
        /// Adds the permission only when no existing link has its id; UserId is recorded as
        /// FkCreatedBy on the new row.
        /// </summary>
        private void AddPermission(ICollection<ProfilesPermission> profilesPermissions, PermissionsEnum permissionsEnum, int UserId)
        {
            if (!profilesPermissions.Any(p => p.FkPermissionId == (int)permissionsEnum))
            {
                profilesPermissions.Add(new ProfilesPermission
                {
                    FkPermissionId = (int)permissionsEnum,
                    Created = DateTime.Now,
                    FkCreatedBy = UserId
                });
            }
        }
    }
}
