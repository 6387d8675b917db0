/*
 * Moves one point-of-care version through its record states inside a database transaction. The
 * version is loaded only if it is active, not deleted and not in history. The requested target
 * state then picks a switch case, which checks the caller's permission, checks that the current
 * state allows the move, and updates the row. Approval also validates the data, checks for
 * duplicates and moves the previously approved version into history. It then sends the result to
 * the search index and a queue. Changes are committed only after a case completes, and every early
 * return leaves the transaction uncommitted.
 */
using System.Linq.Expressions;
using System.Security.Claims;
using System.Text.Json;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Extensions;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.Redis;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;

using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Channels;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    /// <summary>
    /// PointOfCare Service
    /// </summary>
    public partial class PointOfCareService : IPointOfCareService
    {
        /// <summary>
        /// Publish PointOfCare
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<GenericApiResponse> ChangeStateAsync(PointOfCareChangeStateModel model, bool OverridePermission = false)
        {
            // One timestamp is taken for the whole call, so the state change, refusal record,
            // obsoleted links and approval stamps all carry the same time.
            var dtNow = DateTime.Now;
            // Stays Ok for every path except the Draft case reached from Refused, which replaces
            // it with the key of the new draft.
            GenericApiResponse response = GenericApiResponse.Ok;
            using var transaction = await pointOfCareRepository.CreateTransactionAsync();
            try
            {
                // The includes supply what the cases read later: services and organization links
                // for approval stamping, the parent organization for permission checks, and
                // contacts, address parts, channel and texts, presumably for validation and
                // indexing.
                var poc = await pointOfCareRepository.Get()
                    .Include(x => x.ServicesPointsOfCares).ThenInclude(x => x.FkService)
                    .Include(x => x.Contacts).ThenInclude(x => x.FkContactType)
                    .Include(x => x.Contacts).ThenInclude(x => x.FkContactScope)
                    .Include(x => x.PointsOfCareOrganizations).ThenInclude(x => x.FkOrganizationParent)
                    .Include(x => x.FkAddress.FkCounty).Include(x => x.FkAddress.FkIsland).Include(x => x.FkAddress.FkParish)
                    .Include(x => x.FkChannel)
                    .Include(x => x.FkOrganizationParent)
                    .Include(x => x.PointOfCareTexts)
                    .FirstOrDefaultAsync(x => x.PkPointOfCareId == model.PointOfCareId && x.PkPointOfCareVersion == model.PointOfCareVersion
                    && x.Deleted != true && x.Active == true && x.InHistory == false);

                if (poc == null)
                {
                    return new(ErrorCodes.ItemNotFound);
                }

                // The switch is on the requested target state, not the current one; each case then
                // checks the current state itself.
                switch (model.RecordStateId)
                {
                    // Submitted is reached only from Draft. Validation runs before the permission
                    // and state checks, so an invalid record reports its validation message even
                    // to a caller who could not submit it.
                    case (int)RecordStateTypeEnum.Submitted:
                        var validateResult = await ValidatePointOfCare(poc);

                        if (!validateResult.Valid)
                        {
                            return new GenericApiResponse(ErrorCodes.ImportDataValidationFailed, validateResult.ErrorMessage);
                        }

                        if (!OverridePermission)
                        {
                            // Permission is checked against the parent organization's id, or 0
                            // when the point of care has no parent organization loaded.
                            var submitPermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.Updating);
                            if (submitPermission.Code != ErrorCodes.NoErrors) return submitPermission;
                        }
                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Submitted;
                        poc.Updated = dtNow;
                        poc.FkUpdatedBy = model.UserIdentity.Id;
                        await pointOfCareRepository.UpdateAsync(poc);
                        break;
                    // PendingApproval is reached only from Submitted and needs the StateChanging
                    // permission rather than Updating.
                    case (int)RecordStateTypeEnum.PendingApproval:
                        if (!OverridePermission)
                        {
                            var approvePermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.StateChanging);
                            if (approvePermission.Code != ErrorCodes.NoErrors) return approvePermission;
                        }
                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
                        poc.Updated = dtNow;
                        poc.FkUpdatedBy = model.UserIdentity.Id;
                        await pointOfCareRepository.UpdateAsync(poc);
                        break;
                    // Unlike most other cases, refusal always checks permission, even when
                    // OverridePermission is true.
                    case (int)RecordStateTypeEnum.Refused:
                        var refusePermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.StateChanging);
                        if (refusePermission.Code != ErrorCodes.NoErrors) return refusePermission;

                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Refused;
                        poc.Updated = dtNow;
                        poc.FkUpdatedBy = model.UserIdentity.Id;
                        // Each refusal adds a new row, so a version refused more than once keeps a
                        // record of every refusal. model.Refusal must be set, since its fields are
                        // read directly.
                        poc.PointOfCareRefusals.Add(new PointOfCareRefusal
                        {
                            FkRefusalTypeId = model.Refusal.RefusalTypeId,
                            Description = model.Refusal.Description,
                            RefusalDate = dtNow,
                            FkRefusalBy = model.UserIdentity.Id
                        });
                        await pointOfCareRepository.UpdateAsync(poc);
                        break;
                    // Cancelling is allowed from Draft or Refused. It also marks the version
                    // InHistory, so the load query at the top no longer finds it and no later
                    // state change can apply.
                    case (int)RecordStateTypeEnum.Cancelled:
                        if (!OverridePermission)
                        {
                            var cancelPermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.Updating);
                            if (cancelPermission.Code != ErrorCodes.NoErrors) return cancelPermission;
                        }
                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft && poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        poc.InHistory = true;
                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                        poc.Updated = dtNow;
                        poc.FkUpdatedBy = model.UserIdentity.Id;
                        await pointOfCareRepository.UpdateAsync(poc);
                        break;
                    // Moving to Draft has two meanings. From Submitted the same version simply
                    // returns to Draft. From Refused the refused version is cancelled and a fresh
                    // draft is cloned from it.
                    case (int)RecordStateTypeEnum.Draft:
                        if (!OverridePermission)
                        {
                            var draftPermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.Updating);
                            if (draftPermission.Code != ErrorCodes.NoErrors) return draftPermission;
                        }
                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted && poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        if (poc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted)
                        {
                            poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                            poc.Updated = dtNow;
                            poc.FkUpdatedBy = model.UserIdentity.Id;
                            await pointOfCareRepository.UpdateAsync(poc);
                        }
                        else
                        {
                            // The refused version is closed before the clone is made, so the
                            // source keeps its data but leaves the working set.
                            poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                            poc.InHistory = true;
                            poc.Updated = dtNow;
                            poc.FkUpdatedBy = model.UserIdentity.Id;
                            await pointOfCareRepository.UpdateAsync(poc);

                            // The final false argument differs from the clone endpoint's call. The
                            // new draft replaces poc, and its id, version and code are returned so
                            // the client can switch to it.
                            var newPoc = await CreateDraftFrom(new(model.PointOfCareId, model.PointOfCareVersion), model.UserIdentity.Id, false);
                            poc = newPoc;

                            response = new GenericApiResponse(ErrorCodes.NoErrors)
                            {
                                Data = new { PkPointOfCareId = poc.PkPointOfCareId, PkPointOfCareVersion = poc.PkPointOfCareVersion, poc.Code }
                            };
                        }
                        break;
                    // Approval repeats the validation used on submit, because the data may have
                    // changed since then. It also requires PendingApproval as the current state.
                    case (int)RecordStateTypeEnum.Approved:
                        validateResult = await ValidatePointOfCare(poc);

                        if (!validateResult.Valid)
                        {
                            return new GenericApiResponse(ErrorCodes.ImportDataValidationFailed, validateResult.ErrorMessage);
                        }

                        if (!OverridePermission)
                        {
                            var publishPermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.StateChanging);
                            if (publishPermission.Code != ErrorCodes.NoErrors) return publishPermission;
                        }

                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        // A response with code SUCCESS_CHECK_DUPLICATELS halts approval and is
                        // returned unchanged. Any other code lets approval continue, and
                        // OverrideDuplicate is passed through for the service to decide.
                        var duplicateResponse = await duplicateService.CheckForDuplicatesAsync(poc, model.OverrideDuplicate);

                        if (duplicateResponse.Code == ErrorCodes.SUCCESS_CHECK_DUPLICATELS)
                        {
                            return duplicateResponse;
                        }

                        // This looks up the currently approved version of the same id. The version
                        // being approved is still PendingApproval, so it cannot match itself.
                        var pocWithAllData = await pointOfCareRepository.Get()
                        .Include(x => x.PointOfCareTexts)
                        .Include(x => x.ServicesPointsOfCares)
                        .Include(x => x.PointsOfCareOrganizations)
                        .FirstOrDefaultAsync(o => o.PkPointOfCareId == poc.PkPointOfCareId && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && o.InHistory == false && o.Active == true && o.Deleted != true);

                        if (pocWithAllData != null)
                        {
                            // The previous approved version becomes History and InHistory. Its
                            // still-open service and organization links get ObsoletedDate and
                            // ObsoletedBy, so only the new version's links stay current.
                            pocWithAllData.FkRecordStateTypeId = (int)RecordStateTypeEnum.History;
                            pocWithAllData.Updated = dtNow;
                            pocWithAllData.FkUpdatedBy = model.UserIdentity.Id;
                            pocWithAllData.InHistory = true;
                            pocWithAllData.ServicesPointsOfCares.Where(o => !o.ObsoletedDate.HasValue).ForEach(s =>
                            {
                                s.ObsoletedDate = dtNow;
                                s.ObsoletedBy = model.UserIdentity.Id;
                            });
                            pocWithAllData.PointsOfCareOrganizations.Where(d => !d.ObsoletedDate.HasValue).ForEach(d =>
                            {
                                d.ObsoletedDate = dtNow;
                                d.ObsoletedBy = model.UserIdentity.Id;
                            });

                            await pointOfCareRepository.UpdateAsync(pocWithAllData);
                        }

                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved;
                        poc.ApprovedDate = dtNow;
                        poc.FkApprovedBy = model.UserIdentity.Id;
                        // This continues the approval counter from the previous approved version.
                        // For example, a previous ApprovedVersion of 3 gives 4. With no previous
                        // version, or a null counter, the sum is null and the fallback gives 1.
                        poc.ApprovedVersion = pocWithAllData?.ApprovedVersion + 1 ?? 1;

                        // Organization links are stamped only if they were never approved. Every
                        // service link that is not obsoleted gets its approval date and approver
                        // overwritten with this approval.
                        poc.PointsOfCareOrganizations.Where(d => d.ApprovedDate == null).ForEach(d =>
                        {
                            d.ApprovedDate = dtNow;
                            d.ApprovedBy = model.UserIdentity.Id;
                        });
                        poc.ServicesPointsOfCares.Where(o => !o.ObsoletedDate.HasValue).ForEach(s =>
                        {
                            s.ApprovedDate = dtNow;
                            s.ApprovedBy = model.UserIdentity.Id;
                        });

                        await pointOfCareRepository.UpdateAsync(poc);
                        // Index and queue failures are only logged, so they never undo the
                        // approval. Both calls run before the commit below, so they can see the
                        // approval before it is committed.
                        try
                        {
                            await elasticSearchService.CreateOrUpdateAsync(poc);
                        }
                        catch (Exception ex)
                        {
                            Log.OnError(ex);
                        }
                        try
                        {
                            // The queue message carries only the key and code of the approved
                            // version, serialized with System.Text.Json.
                            KafkaHelper.AddToQueue("PointsOfCare", JsonSerializer.Serialize(new { PkPointOfCareId = poc.PkPointOfCareId, PkPointOfCareVersion = poc.PkPointOfCareVersion, poc.Code }));
                        }
                        catch (Exception ex)
                        {
                            Log.OnError(ex);
                        };
                        break;
                    // Extinction always checks StateChanging permission, regardless of
                    // OverridePermission, and is allowed only from Approved.
                    case (int)RecordStateTypeEnum.Extinct:
                        var extinctPermission = await PermissionsHelper.CheckPermission(model.UserIdentity, poc.FkOrganizationParent?.PkOrganizationId ?? 0, (int)PermissionsEnum.StateChanging);
                        if (extinctPermission.Code != ErrorCodes.NoErrors) return extinctPermission;

                        if (poc.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                            return new GenericApiResponse(ErrorCodes.ItemStateNotValid);

                        // The end date is required and may not lie in the future. This compares
                        // against a fresh DateTime.Now, not dtNow.
                        if (model.EndDate == null || model.EndDate > DateTime.Now)
                        {
                            return new GenericApiResponse(ErrorCodes.PointOfCareEndDateInvalid);
                        }

                        // A false result is reported as PointOfCareHasRelations, and the state is
                        // left unchanged.
                        var valid = await ValidateForExtinction(poc);

                        if (!valid)
                        {
                            return new GenericApiResponse(ErrorCodes.PointOfCareHasRelations);
                        }

                        poc.FkRecordStateTypeId = (int)RecordStateTypeEnum.Extinct;
                        poc.EndDate = model.EndDate;
                        poc.Updated = dtNow;
                        poc.FkUpdatedBy = model.UserIdentity.Id;
                        await pointOfCareRepository.UpdateAsync(poc);
                        break;
                    // Any target state without a case, such as History, is rejected before
                    // anything is written.
                    default:
                        return new GenericApiResponse(ErrorCodes.InvalidRecordState);
                }

                // The commit runs only when a case reaches break. Every return inside the switch
                // skips it, even after UpdateAsync calls have run. The null check allows the
                // repository to supply no transaction.
                if (transaction != null)
                {
                    await transaction.CommitAsync();
                }

                return response;
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown unchanged. The transaction is disposed without a
                // commit, so no partial update is committed.
                Log.OnError(ex);
                throw;
            }
        }
    }
}
