/*
 * Moves one active, non-deleted, non-history service version from its current record state to the
 * requested one, all inside a repository transaction. The version is loaded once with its related
 * collections, and then a single switch branch runs for the target state. Each branch checks
 * validity, permission and the current state in its own order, sets the new state and the audit
 * fields, and calls UpdateAsync. Approval also retires the live approved version, numbers the new
 * one and notifies search and a queue. Every early return skips the commit at the end.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.Services;
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Domain.Helper;
using LinqKit;

namespace Torsavex.CES.API.Core.Services.Services
{
    public partial class ServiceService : IServiceService
    {
        public async Task<GenericApiResponse> ChangeStateAsync(ServiceChangeStateModel model, bool OverridePermission = false)
        {
            GenericApiResponse response = GenericApiResponse.Ok;
            // One timestamp is taken for the whole call, so the state change, the audit fields,
            // the refusal row and the approval stamps written below all carry the same value.
            var dtNow = DateTime.Now;

            // The using disposes the transaction on every exit. Only the path that breaks out of
            // the switch reaches CommitAsync, so early returns and thrown exceptions leave it
            // uncommitted.
            using var transaction = await serviceRepository.CreateTransactionAsync();

            try
            {
                // The lookup is by both id and version. Versions that are deleted, inactive or
                // already moved to history are excluded, so a cancelled or superseded version can
                // no longer change state through this method.
                var service = await serviceRepository
                    .Get()
                    .Include(x => x.ServiceTexts)
                    .Include(x => x.ServicesPointsOfCares)
                    .Include(x => x.DocumentsServices)
                    .Include(x => x.ServiceRelateds)
                    .Include(x => x.Recipients)
                    .Include(x => x.ServicesLegislations).ThenInclude(x => x.FkLegislation).ThenInclude(x => x.LegislationTexts)
                    .Include(x => x.Requirements)
                    .Include(x => x.ServiceVirtual)
                    .Include(x => x.ServiceSupport)
                    .Include(x => x.FkServiceCategory)
                    .Include(x => x.FkServiceType)
                    .Include(x => x.FkOrganizationParent)
                    .Include(x => x.ServicesOrganizations)
                    .ThenInclude(x => x.FkOrganizationParent)
                    .Include(x => x.FkEconomicActivity)
                    .FirstOrDefaultAsync(x => x.PkServiceId == model.ServiceId
                                    && x.PkServiceVersion == model.ServiceVersion
                                    && !x.Deleted
                                    && x.Active
                                    && !x.InHistory);

                if (service is null)
                {
                    // A missing or filtered-out version returns NotFound before any branch runs,
                    // so nothing is changed.
                    return new GenericApiResponse(ErrorCodes.NotFound);
                }

                // A null target state becomes 0. It is handled by whichever case equals 0, or
                // otherwise falls through to default.
                switch (model.RecordStateId ?? 0)
                {
                    case (int)RecordStateTypeEnum.Submitted:
                        {
                            // Content validation runs first, before the permission and
                            // current-state checks, so an invalid service reports
                            // InvalidServiceState even when the user lacks permission or the state
                            // is wrong.
                            var (valid, message) = await ValidateService(service);
                            if (!valid)
                            {
                                return new(ErrorCodes.InvalidServiceState, message);
                            }

                            if (!OverridePermission)
                            {
                                // The permission is checked against the parent organization's id.
                                // A service with no parent organization is checked against
                                // organization 0.
                                var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Send);
                                if (permResponse.Code != ErrorCodes.Ok) return permResponse;
                            }

                            // Submission is allowed only from Draft; any other current state
                            // returns ServiceInInvalidState.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }

                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Submitted;
                            service.Updated = dtNow;
                            service.FkUpdatedBy = model.UserIdentity.Id;

                            await serviceRepository.UpdateAsync(service);

                            break;
                        }
                    case (int)RecordStateTypeEnum.PendingApproval:
                        {
                            if (!OverridePermission)
                            {
                                // The check passes both ApprovedOrRejected and Create for the
                                // parent organization.
                                var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.ApprovedOrRejected, (int)Domain.Enums.Action.Create);
                                if (permResponse.Code != ErrorCodes.Ok) return permResponse;
                            }

                            // Only a Submitted version can move to PendingApproval.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }

                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
                            service.Updated = dtNow;
                            service.FkUpdatedBy = model.UserIdentity.Id;

                            await serviceRepository.UpdateAsync(service);

                            break;
                        }
                    case (int)RecordStateTypeEnum.Refused:
                        {
                            // This branch does not look at OverridePermission, so the
                            // Revoke/Create check runs on every call.
                            var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Revoke, (int)Domain.Enums.Action.Create);
                            if (permResponse.Code != ErrorCodes.Ok) return permResponse;

                            // Refusal is allowed only from PendingApproval.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }
                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Refused;
                            service.Updated = dtNow;
                            service.FkUpdatedBy = model.UserIdentity.Id;
                            // model.Refusal is dereferenced without a null check, so a refusal
                            // request must carry it. The row records the refusal type,
                            // description, time and the refusing user.
                            service.ServiceRefusals.Add(new ServiceRefusal()
                            {
                                FkRefusalTypeId = model.Refusal.RefusalTypeId,
                                Description = model.Refusal.Description,
                                RefusalDate = dtNow,
                                FkRefusalBy = model.UserIdentity.Id,
                            });

                            await serviceRepository.UpdateAsync(service);

                            break;
                        }
                    case (int)RecordStateTypeEnum.Cancelled:
                        {
                            if (!OverridePermission)
                            {
                                var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Send);
                                if (permResponse.Code != ErrorCodes.Ok) return permResponse;
                            }

                            // Cancellation is accepted from Draft or Refused only.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft
                                && service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }

                            // Setting InHistory makes the lookup at the top of this method skip
                            // this version from now on.
                            service.InHistory = true;
                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                            service.Updated = dtNow;
                            service.FkUpdatedBy = model.UserIdentity.Id;

                            await serviceRepository.UpdateAsync(service);

                            break;
                        }
                    case (int)RecordStateTypeEnum.Draft:
                        {
                            if (!OverridePermission)
                            {
                                var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Send);
                                if (permResponse.Code != ErrorCodes.Ok) return permResponse;
                            }

                            // A return to Draft is accepted from Submitted or Refused. The two
                            // sources are handled differently below.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted
                                && service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }

                            // A Submitted version is simply put back to Draft in place.
                            if (service.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted)
                            {
                                service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                                service.Updated = dtNow;
                                service.FkUpdatedBy = model.UserIdentity.Id;

                                await serviceRepository.UpdateAsync(service);
                            }
                            else
                            {
                                // A Refused version is not reopened. It is cancelled and moved to
                                // history, and a fresh draft is built from it.
                                service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                                service.InHistory = true;
                                service.Updated = dtNow;
                                service.FkUpdatedBy = model.UserIdentity.Id;

                                await serviceRepository.UpdateAsync(service);

                                // CreateDraftFrom receives the requested id and version, and
                                // service now refers to the new draft. Its id, version and code
                                // are returned in Data. This is the only path that replaces the
                                // default Ok response.
                                service = await CreateDraftFrom(new(model.ServiceId, model.ServiceVersion), model.UserIdentity.Id, false);

                                response = new GenericApiResponse(ErrorCodes.Ok)
                                {
                                    Data = new
                                    {
                                        service.PkServiceId,
                                        service.PkServiceVersion,
                                        service.Code
                                    }
                                };
                            }

                            break;
                        }
                    case (int)RecordStateTypeEnum.Approved:
                        {
                            // As with submission, validation precedes the permission and state
                            // checks.
                            var (valid, message) = await ValidateService(service);
                            if (!valid)
                            {
                                return new(ErrorCodes.InvalidServiceState, message);
                            }

                            if (!OverridePermission)
                            {
                                var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.ApprovedOrRejected, (int)Domain.Enums.Action.Create);
                                if (permResponse.Code != ErrorCodes.Ok) return permResponse;
                            }
                            // Approval is allowed only from PendingApproval.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }

                            // This finds the version of the same service id that is currently live
                            // (Approved and not in history). The version being approved is still
                            // PendingApproval here, so it cannot match itself.
                            var live = await serviceRepository.Get()
                                .Include(x => x.ServiceTexts)
                                .Include(x => x.ServicesPointsOfCares)
                                .Include(x => x.DocumentsServices)
                                .FirstOrDefaultAsync(o => o.PkServiceId == service.PkServiceId
                                           && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved
                                           && !o.InHistory
                                           && o.Active
                                           && !o.Deleted);
                            if (live != null)
                            {
                                // The previous live version goes to History. Its points of care
                                // and documents that are not yet obsoleted are marked obsolete
                                // with the same time and user, so only the new version's links
                                // stay current.
                                live.FkRecordStateTypeId = (int)RecordStateTypeEnum.History;
                                live.Updated = dtNow;
                                live.FkUpdatedBy = model.UserIdentity.Id;
                                live.InHistory = true;
                                live.ServicesPointsOfCares.Where(o => !o.ObsoletedDate.HasValue).ForEach(o =>
                                {
                                    o.ObsoletedDate = dtNow;
                                    o.ObsoletedBy = model.UserIdentity.Id;
                                });
                                live.DocumentsServices.Where(d => !d.ObsoletedDate.HasValue).ForEach(d =>
                                {
                                    d.ObsoletedDate = dtNow;
                                    d.ObsoletedBy = model.UserIdentity.Id;
                                });

                                await serviceRepository.UpdateAsync(live);
                            }

                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved;
                            service.ApprovedDate = dtNow;
                            service.FkApprovedBy = model.UserIdentity.Id;
                            // The approved-version counter continues from the live version. For
                            // example, a live ApprovedVersion of 3 gives 4, and no live version
                            // gives 0 + 1 = 1.
                            service.ApprovedVersion = (live?.ApprovedVersion ?? 0) + 1;
                            // Documents receive approval stamps only if they have none yet, so
                            // earlier approval dates carried into this version are kept.
                            service.DocumentsServices.Where(d => !d.ApprovedDate.HasValue).ForEach(d =>
                            {
                                d.ApprovedDate = dtNow;
                                d.ApprovedBy = model.UserIdentity.Id;
                            });
                            // Points of care are chosen by having no obsolete date rather than no
                            // approval date, so every current one gets this approval's date and
                            // user.
                            service.ServicesPointsOfCares.Where(o => !o.ObsoletedDate.HasValue).ForEach(o =>
                            {
                                o.ApprovedDate = dtNow;
                                o.ApprovedBy = model.UserIdentity.Id;
                            });

                            await serviceRepository.UpdateAsync(service);

                            // Search indexing and the queue message run before the commit. Their
                            // exceptions are only logged, so a failure there does not stop the
                            // state change from being committed.
                            try
                            {
                                await elasticSearchService.CreateOrUpdateAsync(service);
                            }
                            catch (Exception ex)
                            {
                                Log.OnError(ex);
                            }

                            try
                            {
                                // The message on the "Services" queue is a JSON object holding the
                                // service id, version and code.
                                KafkaHelper.AddToQueue("Services", System.Text.Json.JsonSerializer.Serialize(new
                                {
                                    service.PkServiceId,
                                    service.PkServiceVersion,
                                    service.Code
                                }));
                            }
                            catch (Exception ex)
                            {
                                Log.OnError(ex);
                            }

                            break;
                        }
                    case (int)RecordStateTypeEnum.Extinct:
                        {
                            // As with refusal, OverridePermission is not consulted; the Revoke
                            // permission is always required.
                            var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Revoke);
                            if (permResponse.Code != ErrorCodes.Ok) return permResponse;

                            // Only an Approved version can be made Extinct.
                            if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                            {
                                return new(ErrorCodes.ServiceInInvalidState);
                            }
                            // The end date is required and must be later than the moment of this
                            // check. For example, a null date or one equal to the current time
                            // returns ValidationError.
                            if (model.EndDate is null || model.EndDate <= DateTime.Now)
                            {
                                return new(ErrorCodes.ValidationError);
                            }
                            // When ValidateForExtinction returns false, the request is rejected
                            // with ActiveReceivers and the service is left unchanged.
                            if (!await ValidateForExtinction(service))
                            {
                                return new(ErrorCodes.ActiveReceivers);
                            }

                            service.FkRecordStateTypeId = (int)RecordStateTypeEnum.Extinct;
                            // The model's end date is stored on the version together with the
                            // Extinct state.
                            service.EndDate = model.EndDate;
                            service.Updated = dtNow;
                            service.FkUpdatedBy = model.UserIdentity.Id;
                            await serviceRepository.UpdateAsync(service);

                            break;
                        }
                    default:
                        // Any other target value returns ActionDoesNotExist without changing
                        // anything.
                        return new(ErrorCodes.ActionDoesNotExist);
                }

                // The commit is reached only after a branch breaks out, so every change queued by
                // UpdateAsync in that branch is committed together.
                await transaction?.CommitAsync();
                return response;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown unchanged, and the using then disposes the
                // uncommitted transaction.
                Log.OnError(ex);
                throw;
            }
        }
    }
}
