/*
 * Decides what a user may see or change. CheckPermission reads the user's profiles from the
 * session cache and grants access if any profile covering one of the given organizations passes
 * ContainsExt for the requested permissions. The Has*Permission methods build visibility rules for
 * organizations, documents, locations, points of care, services and service–point-of-care links.
 * Most of them come in two forms: a LinqKit predicate for database queries, and a bool for one
 * loaded entity. Both forms OR the same tests: approved, created by the user, parent inside the
 * tree of the profile GetProfile picks, or parent id equal to a profile id.
 */
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Domain.Helpers
{
    public static class PermissionsHelper
    {

        /// <summary>
        /// Wraps the single organization id in a one-element list, so both overloads follow the
        /// same lookup and return the same responses.
        /// </summary>
        public async static Task<GenericApiResponse> CheckPermission(UserIdentity userIdentity, int OrganizationId, params int[] permissions)
        {
            return await CheckPermission(userIdentity, new List<int> { OrganizationId }, permissions);
        }

        public async static Task<GenericApiResponse> CheckPermission(UserIdentity userIdentity, List<int> OrganizationIdList, params int[] permissions) {
            // The cache key is the user id followed directly by the username, e.g. id 42 and
            // username "ana" give "42ana". A missing or empty entry returns LogoutLogin rather
            // than AccessDenied, so the caller is sent to log in again.
            var strProfiles = await CacheManager.UserSessions.GetAsync($"{userIdentity.Id}{userIdentity.Username}");
            if (string.IsNullOrEmpty(strProfiles)) return new GenericApiResponse(ErrorCodes.LogoutLogin);

            var profiles = System.Text.Json.JsonSerializer.Deserialize<IEnumerable<ProfileModel>>(strProfiles);
            // Organizations are tried in list order, and the first one that has a qualifying
            // profile returns Ok. For example, with ids [5, 9] and one permitted profile whose
            // tree holds only 9, id 5 fails and id 9 succeeds. An empty list skips the loop and
            // returns AccessDenied.
            foreach (var OrganizationId in OrganizationIdList)
            {
                var _profiles = profiles.Where(p => p.TreeOrganizations.Contains(OrganizationId));
                if (_profiles.Any(p => p.Permissions.ContainsExt(permissions)))
                {
                    return GenericApiResponse.Ok;
                }
            }
        
            return new GenericApiResponse(ErrorCodes.AccessDenied);
        }

        /// <summary>
        /// Returns the first profile, in sequence order, that passes ContainsExt, together with a
        /// flag saying whether one was found. When the flag is false, the profile is null. Callers
        /// read TreeOrganizations from this profile only, so other matching profiles never widen
        /// the tree.
        /// </summary>
        public static (bool, ProfileModel) GetProfile(IEnumerable<ProfileModel> profiles, params int[] permissions)
        {
            var selectedProfile = profiles.Select(p => p).FirstOrDefault(p => p.Permissions.ContainsExt(permissions));
            return (selectedProfile != null, selectedProfile);
        }

        /// <summary>
        /// The flag and profile are captured as values in the expression. The "b &amp;&amp;" clause
        /// stands in front of every use of p, because p is null when no profile matched. The fourth
        /// clause compares the parent id with profile ids, not with tree organizations.
        /// </summary>
        public static ExpressionStarter<Organization> HasOrganizationPermission(int UserId, IEnumerable<ProfileModel> profiles)
        {           
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Organizaciones_Consultar, (int)PermissionsEnum.Organizaciones_Modificar, (int)PermissionsEnum.Organizaciones_Agregar);
            // The starter begins empty, so the first Or becomes the whole expression and the rest
            // are joined to it.
            return PredicateBuilder.New<Organization>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkCreatedBy.Equals(UserId))
                .Or(o => b && p.TreeOrganizations.Contains(o.FkOrganizationParentId ?? 0))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkOrganizationParentId ?? 0))
                ;
        }

        /// <summary>
        /// In-memory twin of the predicate above; change both together, or list queries and
        /// single-item checks will disagree.
        /// </summary>
        public static bool HasOrganizationPermission(Organization organization, int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Organizaciones_Consultar, (int)PermissionsEnum.Organizaciones_Modificar, (int)PermissionsEnum.Organizaciones_Agregar);

            // A null parent becomes 0. So a non-approved organization with no parent, created by
            // someone else, passes only if a tree or a profile id contains 0.
            if (organization.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved ||
                   organization.FkCreatedBy.Equals(UserId) ||
                   (b && p.TreeOrganizations.Contains(organization.FkOrganizationParentId ?? 0)) ||
                   profiles.Select(p => p.Id).Contains(organization.FkOrganizationParentId ?? 0)
                )
                return true;

            return false;

        }


        /// <summary>
        /// Documents are gated by Acceso_total or ADC_Modificar, not by a document-specific read
        /// permission.
        /// </summary>
        public static ExpressionStarter<Document> HasDocumentPermission(int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Acceso_total, (int)PermissionsEnum.ADC_Modificar);

            return PredicateBuilder.New<Document>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkCreatedBy.Equals(UserId))
                .Or(o => b && p.TreeOrganizations.Contains(o.FkOrganizationParentId ?? 0))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkOrganizationParentId ?? 0))
                ;
        }

        /// <summary>
        /// Same four tests as the document predicate, applied to one loaded document.
        /// </summary>
        public static bool HasDocumentPermission(Document document, int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Acceso_total, (int)PermissionsEnum.ADC_Modificar);

            if (document.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved ||
                   document.FkCreatedBy.Equals(UserId) ||
                   (b && p.TreeOrganizations.Contains(document.FkOrganizationParentId ?? 0)) ||
                   profiles.Select(p => p.Id).Contains(document.FkOrganizationParentId ?? 0)
                )
                return true;

            return false;

        }

        /// <summary>
        /// Locations use their own read and modify permissions; the clause structure matches the
        /// organization version.
        /// </summary>
        public static ExpressionStarter<Location> HasLocationPermission(int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Ubicaciones_Consultar, (int)PermissionsEnum.Ubicaciones_Modificar);

            return PredicateBuilder.New<Location>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkCreatedBy.Equals(UserId))
                .Or(o => b && p.TreeOrganizations.Contains(o.FkOrganizationParentId ?? 0))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkOrganizationParentId ?? 0))
                ;
        }

        /// <summary>
        /// Must stay in step with the location predicate above.
        /// </summary>
        public static bool HasLocationPermission(Location location, int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Ubicaciones_Consultar, (int)PermissionsEnum.Ubicaciones_Modificar);

            if (location.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved ||
                   location.FkCreatedBy.Equals(UserId) ||
                   (b && p.TreeOrganizations.Contains(location.FkOrganizationParentId ?? 0)) ||
                   profiles.Select(p => p.Id).Contains(location.FkOrganizationParentId ?? 0)
                )
                return true;

            return false;

        }


        /// <summary>
        /// Points of care use the PuntosACuidado read and modify permissions to pick the profile
        /// whose tree is checked.
        /// </summary>
        public static ExpressionStarter<PointsOfCare> HasPointOfCarePermission(int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.PuntosACuidado_Consultar, (int)PermissionsEnum.PuntosACuidado_Modificar);

            return PredicateBuilder.New<PointsOfCare>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkCreatedBy.Equals(UserId))
                .Or(o => b && p.TreeOrganizations.Contains(o.FkOrganizationParentId ?? 0))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkOrganizationParentId ?? 0))
                ;
        }

        /// <summary>
        /// Evaluated in memory; the b check keeps p from being dereferenced when no profile
        /// matched.
        /// </summary>
        public static bool HasPointOfCarePermission(PointsOfCare poc, int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.PuntosACuidado_Consultar, (int)PermissionsEnum.PuntosACuidado_Modificar);

            if (poc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved ||
                   poc.FkCreatedBy.Equals(UserId) ||
                   (b && p.TreeOrganizations.Contains(poc.FkOrganizationParentId ?? 0)) ||
                   profiles.Select(p => p.Id).Contains(poc.FkOrganizationParentId ?? 0)
                )
                return true;

            return false;

        }

        /// <summary>
        /// Services use Servicio_Consultar or Servicio_Modificar to select the profile.
        /// </summary>
        public static ExpressionStarter<Service> HasServicePermission(int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Servicio_Consultar, (int)PermissionsEnum.Servicio_Modificar);

            return PredicateBuilder.New<Service>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkCreatedBy.Equals(UserId))
                .Or(o => b && p.TreeOrganizations.Contains(o.FkOrganizationParentId ?? 0))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkOrganizationParentId ?? 0))
            ;
        }

        /// <summary>
        /// Same permissions and clauses as the service predicate, for one loaded service.
        /// </summary>
        public static bool HasServicePermission(Service service, int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Servicio_Consultar, (int)PermissionsEnum.Servicio_Modificar);

            if (service.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved ||
                   service.FkCreatedBy.Equals(UserId) ||
                   (b && p.TreeOrganizations.Contains(service.FkOrganizationParentId ?? 0)) ||
                   profiles.Select(p => p.Id).Contains(service.FkOrganizationParentId ?? 0)
                )
                return true;

            return false;

        }

        /// <summary>
        /// Link rows are gated by service permissions alone. The predicate reaches through the
        /// FkService and FkPointOfCare navigations, so both must be resolvable in the query.
        /// </summary>
        public static ExpressionStarter<ServicesPointsOfCare> HasServicesPointsOfCarePermission(int UserId, IEnumerable<ProfileModel> profiles)
        {
            (bool b, var p) = GetProfile(profiles, (int)PermissionsEnum.Servicio_Consultar, (int)PermissionsEnum.Servicio_Modificar);

            // Approval needs both the link's own state and its external state to be Approved. Each
            // of the other clauses passes if either side qualifies. For example, a link that is
            // approved but has a pending external state stays visible when the user created its
            // point of care.
            return PredicateBuilder.New<ServicesPointsOfCare>()
                .Or(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && o.FkExternalRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Or(o => o.FkService.FkCreatedBy.Equals(UserId) || o.FkPointOfCare.FkCreatedBy.Equals(UserId))
                .Or(o => b && (p.TreeOrganizations.Contains(o.FkService.FkOrganizationParentId ?? 0) || p.TreeOrganizations.Contains(o.FkPointOfCare.FkOrganizationParentId ?? 0)))
                .Or(o => profiles.Select(p => p.Id).Contains(o.FkService.FkOrganizationParentId ?? 0) || profiles.Select(p => p.Id).Contains(o.FkPointOfCare.FkOrganizationParentId ?? 0))
            ;
        }
    }
}
