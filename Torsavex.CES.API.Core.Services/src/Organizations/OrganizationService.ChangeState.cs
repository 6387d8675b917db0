/*
 * Moves one organization version through its record-state workflow inside one repository
 * transaction. ChangeStateAsync loads the live row for the given id and version, then branches on
 * the requested state: Draft to Submitted to PendingApproval, PendingApproval to Approved or
 * Refused, Draft or Refused to Cancelled, Submitted or Refused back to Draft, and Approved to
 * Extinct. Each branch checks validation, permissions and the current state, stamps the audit
 * fields and saves through the repository. Approval also retires the previously approved version,
 * re-points dependent records to the new version, and pushes the result to the search index and a
 * message queue. The commit happens only when a branch completes normally.
 */
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Extensions;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace Torsavex.CES.API.Core.Services.Organizations;

public partial class OrganizationService : IOrganizationService
{
    /// <summary>
    /// Returns GenericApiResponse.Ok, or a response carrying the new draft's keys, on success. Any
    /// rule that fails returns an error response before the commit. When OverridePermission is
    /// true, most branches skip their permission checks, but the Refused and Extinct branches
    /// always run theirs.
    /// </summary>
    public async Task<GenericApiResponse> ChangeStateAsync(OrganizationChangeStateModel model, bool OverridePermission = false)
    {
        // One timestamp is taken up front so that every Updated, ApprovedDate, RefusalDate and
        // ObsoletedDate stamp written by this call carries the same value.
        var dtNow = DateTime.Now;
        // Stays Ok unless the Refused-to-Draft path replaces it with a response that carries the
        // new draft's id, version and code.
        GenericApiResponse response = GenericApiResponse.Ok;

        // Every early return below leaves through this using scope without reaching CommitAsync,
        // so a failed rule ends the call without committing the transaction.
        using var t = await organizationRepository.CreateTransactionAsync();

        try
        {
            // Only the live row of the exact id and version is loaded, meaning not deleted, active
            // and not in history. The includes load the link collections that the approval branch
            // stamps and what the index document reads.
            var organization = await organizationRepository.Get()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkAddress.FkCounty)
                .Include(x => x.FkAddress.FkIsland)
                .Include(x => x.FkAddress.FkParish)
                .Include(x => x.LocationsOrganizations)
                .Include(x => x.ServicesOrganizations)
                .Include(x => x.DocumentsOrganizations)
                .Include(x => x.PointsOfCareOrganizations)
                .Include(x => x.OrganizationsOrganizationFkOrganizations)
                .ThenInclude(x => x.FkOrganizationParent)
                .Include(x => x.OrganizationsOrganizationFkOrganizationParents)
                .Include(x => x.OrganizationTexts)
                .Include(x => x.Contacts).ThenInclude(x => x.FkContactScope)
                .Include(x => x.Contacts).ThenInclude(x => x.FkContactType)
                .Include(x => x.OrganizationRelateds).ThenInclude(x => x.FkOrganizationRelatedType)
                .Include(x => x.OrganizationRelateds).ThenInclude(x => x.FkOrganizationRelated)
                .Include(x => x.FkOrganizationType)
                .Include(x => x.FkEconomicActivity)
                .Include(x => x.FkDivision)
                .Include(x => x.FkDivisionType)
                .FirstOrDefaultAsync(x => x.PkOrganizationId == model.OrganizationId &&
                                          x.PkOrganizationVersion == model.OrganizationVersion && !x.Deleted &&
                                          x.Active && !x.InHistory);

            // A missing, inactive, deleted or historical row is rejected before the requested
            // state is looked at, so even an unsupported target state reports NotFound here.
            if (organization == null)
                return new GenericApiResponse(ErrorCodes.NotFound);
            
            // The switch is keyed on the target state the caller asks for. Each case then checks
            // that the row's current FkRecordStateTypeId is a valid source for that target.
            switch (model.RecordStateId)
            {
                case (int)RecordStateTypeEnum.Submitted:
                    // Validation runs before the permission and state checks, so an invalid record
                    // gets validation messages even if the caller lacks rights or the record is
                    // not a Draft.
                    var (valid, invalidMessages)
                        = await ValidateOrganization(organization);
                    if (!valid)
                        return new GenericApiResponse(ErrorCodes.OrganizationIsNotValidatedToApprove, invalidMessages);

                    if (!OverridePermission)
                    {
                        // Permission is checked against the organization itself and its parent. An
                        // organization with no parent contributes 0 in place of a parent id.
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_Write);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // Only a Draft can be submitted. Any other current state returns
                    // OrganizationNotValidRecordType without changes.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Submitted;
                    organization.Updated = dtNow;
                    organization.FkUpdatedBy = model.UserIdentity.Id;
                    await organizationRepository.UpdateAsync(organization);

                    break;

                // Moving to PendingApproval accepts either the write-and-publish or the publish
                // permission, and only a Submitted record may move here.
                case (int)RecordStateTypeEnum.PendingApproval:
                    if (!OverridePermission)
                    {
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_WriteandPublish, (int)PermissionsEnum.Organizations_Publish);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.PendingApproval;
                    organization.Updated = dtNow;
                    organization.FkUpdatedBy = model.UserIdentity.Id;
                    await organizationRepository.UpdateAsync(organization);

                    break;

                case (int)RecordStateTypeEnum.Refused:
                    {
                        // This check sits in a plain block rather than behind OverridePermission,
                        // so refusing always requires write-and-publish or publish rights.
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_WriteandPublish, (int)PermissionsEnum.Organizations_Publish);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // Only a record that is pending approval can be refused.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Refused;
                    organization.Updated = dtNow;
                    organization.FkUpdatedBy = model.UserIdentity.Id;
                    // A refusal entry is added to the record's refusals with the shared timestamp
                    // and the acting user. This path reads RefusalTypeId and Description from
                    // model.Refusal, so a refusal request must carry it.
                    organization.OrganizationRefusals.Add(new OrganizationRefusal
                    {
                        FkRefusalTypeId = model.Refusal.RefusalTypeId,
                        Description = model.Refusal.Description,
                        RefusalDate = dtNow,
                        FkRefusalBy = model.UserIdentity.Id
                    });
                    await organizationRepository.UpdateAsync(organization);

                    break;

                case (int)RecordStateTypeEnum.Cancelled:
                    // The state check comes before the permission check here, so a record in a
                    // state other than Draft or Refused is rejected whatever the caller's rights.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft && organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    if (!OverridePermission)
                    {
                        var organizationIds = new List<int>
                        {
                            organization.PkOrganizationId,
                            organization.FkOrganizationParent?.PkOrganizationId ?? 0
                        };
                        // The permission needed depends on the current state. Cancelling a Refused
                        // record needs write-and-publish or publish rights, while cancelling a
                        // Draft needs only write rights.
                        var resultPermission = organization.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused
                            ? await PermissionsHelper.CheckPermission(model.UserIdentity, organizationIds,
                                (int)PermissionsEnum.Organizations_WriteandPublish, (int)PermissionsEnum.Organizations_Publish)
                            : await PermissionsHelper.CheckPermission(model.UserIdentity, organizationIds,
                                (int)PermissionsEnum.Organizations_Write);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // A cancelled record is moved into history, so the live-row lookup at the top
                    // of this method will no longer find it.
                    organization.InHistory = true;
                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                    organization.Updated = dtNow;
                    organization.FkUpdatedBy = model.UserIdentity.Id;
                    await organizationRepository.UpdateAsync(organization);

                    break;

                case (int)RecordStateTypeEnum.Draft:
                    // Only Submitted and Refused records may return to Draft, and the two sources
                    // are handled differently below.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Submitted && organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Refused)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    if (!OverridePermission)
                    {
                        var organizationIds = new List<int>
                        {
                            organization.PkOrganizationId,
                            organization.FkOrganizationParent?.PkOrganizationId ?? 0
                        };
                        // The same permission split applies as for cancelling: a Refused source
                        // needs publish rights and a Submitted source needs write rights.
                        var resultPermission = organization.FkRecordStateTypeId == (int)RecordStateTypeEnum.Refused
                            ? await PermissionsHelper.CheckPermission(model.UserIdentity, organizationIds,
                                (int)PermissionsEnum.Organizations_WriteandPublish, (int)PermissionsEnum.Organizations_Publish)
                            : await PermissionsHelper.CheckPermission(model.UserIdentity, organizationIds,
                                (int)PermissionsEnum.Organizations_Write);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // A Submitted record is simply moved back to Draft in place, keeping its id
                    // and version.
                    if (organization.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted)
                    {
                        organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;
                        organization.Updated = dtNow;
                        organization.FkUpdatedBy = model.UserIdentity.Id;
                        await organizationRepository.UpdateAsync(organization);
                    }
                    else
                    {
                        // A Refused record is not reopened. It is cancelled and moved into
                        // history, and CreateDraftFrom builds a new draft from the same id and
                        // version, which then replaces the local organization variable.
                        organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Cancelled;
                        organization.InHistory = true;
                        organization.Updated = dtNow;
                        organization.FkUpdatedBy = model.UserIdentity.Id;
                        await organizationRepository.UpdateAsync(organization);
                        organization = await CreateDraftFrom(new IdVersion(model.OrganizationId, model.OrganizationVersion), model.UserIdentity.Id);

                        // The caller receives the new draft's id, version and code, since they
                        // differ from the record named in the request.
                        response = new GenericApiResponse(ErrorCodes.OK);
                        response.Data = new
                        {
                            organization.PkOrganizationId,
                            organization.PkOrganizationVersion,
                            Code = organization.Code
                        };
                    }

                    break;

                case (int)RecordStateTypeEnum.Approved:
                    // Approval revalidates the record with the same rules as submission, before
                    // any permission or state check.
                    var (validReapraisal, invalidMessagesReapraisal)
                        = await ValidateOrganization(organization);
                    if (!validReapraisal)
                        return new GenericApiResponse(ErrorCodes.OrganizationIsNotValidatedToApprove,
                            invalidMessagesReapraisal);

                    if (!OverridePermission)
                    {
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_WriteandPublish, (int)PermissionsEnum.Organizations_Publish);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // Only a record pending approval can be approved. Earlier states must pass
                    // through Submitted and PendingApproval first.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.PendingApproval)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);


                    // Duplicate detection runs only after validation, permission and state checks
                    // pass. Only the SUCCESS_CHECK_DUPLICATELS code stops the approval. Any other result
                    // from the duplicate service is ignored, and OverrideDuplicate is handed to
                    // it.
                    if (await duplicateService.CheckForDuplicatesAsync(organization, model.OverrideDuplicate) is var dup && dup.Code == ErrorCodes.SUCCESS_CHECK_DUPLICATELS)
                        return dup;

                    // The currently approved, live row with the same organization id is looked up
                    // whatever its version. It is null on a first approval, and its link
                    // collections are loaded so they can be marked obsolete.
                    var oldOrganization = await organizationRepository.Get().Include(x => x.OrganizationTexts)
                        .Include(x => x.OrganizationsOrganizationFkOrganizations)
                        .Include(x => x.OrganizationsOrganizationFkOrganizationParents)
                        .Include(x => x.LocationsOrganizations)
                        .Include(x => x.DocumentsOrganizations).Include(x => x.ServicesOrganizations)
                        .Include(x => x.PointsOfCareOrganizations)
                        .FirstOrDefaultAsync(o => o.PkOrganizationId == organization.PkOrganizationId &&
                                                  o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved &&
                                                  o.InHistory == false &&
                                                  o.Active == true && o.Deleted == false);

                    // NeedSuperPermission compares the new record with the approved one, which may
                    // be null. When it reports true, plain publish permission is required on top
                    // of the earlier check.
                    if (!OverridePermission &&
                        NeedSuperPermission(organization, oldOrganization))
                    {
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_Publish);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // The steps in this block run only when an approved version already exists,
                    // and they retire it in favour of the one being approved.
                    if (oldOrganization is not null)
                    {
                        // The old approved row becomes History and leaves the live set, so only
                        // one approved, non-historical version per id remains after the commit.
                        oldOrganization.FkRecordStateTypeId = (int)RecordStateTypeEnum.History;
                        oldOrganization.Updated = dtNow;
                        oldOrganization.FkUpdatedBy = model.UserIdentity.Id;
                        oldOrganization.InHistory = true;

                        // Only links not yet obsoleted get the timestamp, so earlier ObsoletedDate
                        // values on the old version are kept. The same rule is applied to each
                        // link collection below.
                        oldOrganization.OrganizationsOrganizationFkOrganizationParents
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        oldOrganization.OrganizationsOrganizationFkOrganizations
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        oldOrganization.LocationsOrganizations
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        oldOrganization.DocumentsOrganizations
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        oldOrganization.ServicesOrganizations
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        oldOrganization.PointsOfCareOrganizations
                            .Where(d => d.ObsoletedDate == null)
                            .ForEach(d => { d.ObsoletedDate = dtNow; });

                        await organizationRepository.UpdateAsync(oldOrganization);

                        // These bulk updates run as queries without loading the entities. They
                        // move every organization, service, point of care, location and document
                        // that pointed at the old version over to the new one. Example: children
                        // with parent (12, 3) become (12, 4) when version 4 is approved.
                        await organizationRepository.Get().Where(o =>
                                o.FkOrganizationParentId == oldOrganization.PkOrganizationId &&
                                o.FkOrganizationParentVersion == oldOrganization.PkOrganizationVersion)
                            .UpdateFromQueryAsync(o => new Data.Entities.Organizations.Organization
                            {
                                FkOrganizationParentVersion = organization.PkOrganizationVersion
                            });

                        await serviceRepository.Get()
                            .Where(o => o.FkOrganizationParentId == oldOrganization.PkOrganizationId &&
                                        o.FkOrganizationParentVersion == oldOrganization.PkOrganizationVersion)
                            .UpdateFromQueryAsync(o => new Data.Entities.Services.Service
                            {
                                FkOrganizationParentVersion = organization.PkOrganizationVersion
                            });

                        await pointOfCareRepository.Get()
                            .Where(o => o.FkOrganizationParentId == oldOrganization.PkOrganizationId &&
                                        o.FkOrganizationParentVersion == oldOrganization.PkOrganizationVersion)
                            .UpdateFromQueryAsync(o => new Data.Entities.PointsOfCare.PointsOfCare
                            {
                                FkOrganizationParentVersion = organization.PkOrganizationVersion
                            });

                        await locationRepository.Get()
                            .Where(o => o.FkOrganizationParentId == oldOrganization.PkOrganizationId &&
                                        o.FkOrganizationParentVersion == oldOrganization.PkOrganizationVersion)
                            .UpdateFromQueryAsync(o => new Data.Entities.Locations.Location
                            {
                                FkOrganizationParentVersion = organization.PkOrganizationVersion
                            });

                        await documentRepository.Get()
                            .Where(o => o.FkOrganizationParentId == oldOrganization.PkOrganizationId &&
                                        o.FkOrganizationParentVersion == oldOrganization.PkOrganizationVersion)
                            .UpdateFromQueryAsync(o => new Data.Entities.Documents.Document
                            {
                                FkOrganizationParentVersion = organization.PkOrganizationVersion
                            });
                    }

                    // These approval stamps are applied to the new version whether or not an
                    // earlier approved version existed.
                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved;
                    organization.ApprovedDate = dtNow;
                    organization.FkApprovedBy = model.UserIdentity.Id;
                    // The counter continues from the old approved row. For example, an old
                    // ApprovedVersion of 3 gives 4. With no old row, or an old row whose value is
                    // null, the lifted addition yields null and the fallback gives 1.
                    organization.ApprovedVersion = oldOrganization?.ApprovedVersion + 1 ?? 1;
                    // Only links without an approval date are stamped, so links carried over with
                    // an existing ApprovedDate keep it. The same rule applies to each collection
                    // below.
                    organization.OrganizationsOrganizationFkOrganizationParents
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });
                    organization.OrganizationsOrganizationFkOrganizations
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });
                    organization.LocationsOrganizations
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });
                    organization.DocumentsOrganizations
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });
                    organization.ServicesOrganizations
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });
                    organization.PointsOfCareOrganizations
                        .Where(d => d.ApprovedDate == null)
                        .ForEach(d => { d.ApprovedDate = dtNow; });

                    // The record is saved before indexing and queuing, and both of those run
                    // before the transaction commit at the end of the method.
                    await organizationRepository.UpdateAsync(organization);
                    try
                    {
                        // An indexing failure is logged and swallowed, so it does not stop the
                        // approval or the commit.
                        await elasticSearchService.CreateOrUpdateAsync(organization);
                    }
                    catch (Exception e)
                    {
                        Log.OnError(e);
                    }

                    try
                    {
                        // A message with the id, version and code is queued on the Organizations
                        // topic. A failure here is logged and does not undo the approval.
                        KafkaHelper.AddToQueue("Organizations",
                            System.Text.Json.JsonSerializer.Serialize(new
                            {
                                Id = organization.PkOrganizationId,
                                Version = organization.PkOrganizationVersion,
                                Code = organization.Code
                            }));
                    }
                    catch (Exception e)
                    {
                        Log.OnError(e);
                    }
                    break;

                case (int)RecordStateTypeEnum.Extinct:
                    {
                        // As with refusal, this check does not depend on OverridePermission.
                        // Extinction always requires plain publish permission.
                        var resultPermission = await PermissionsHelper.CheckPermission(model.UserIdentity,
                            new List<int>
                            {
                                organization.PkOrganizationId,
                                organization.FkOrganizationParent?.PkOrganizationId ?? 0
                            },
                            (int)PermissionsEnum.Organizations_Publish);

                        if (resultPermission.Code != ErrorCodes.OK)
                            return resultPermission;
                    }

                    // Only an approved record can be made extinct.
                    if (organization.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
                        return new GenericApiResponse(ErrorCodes.OrganizationNotValidRecordType);

                    // An end date is required and must not be in the future. Example: an EndDate
                    // one day ahead of now is rejected with ReopeningDateIncorrect.
                    if (model.EndDate == null || (model.EndDate > DateTime.Now))
                    {
                        return new GenericApiResponse(ErrorCodes.ReopeningDateIncorrect);
                    }

                    // ValidateForExtinction returning false stops the change with
                    // OrganizationHasActiveConnections before anything is written.
                    if (!await this.ValidateForExtinction(organization))
                        return new GenericApiResponse(ErrorCodes.OrganizationHasActiveConnections);

                    organization.FkRecordStateTypeId = (int)RecordStateTypeEnum.Extinct;
                    organization.EndDate = model.EndDate;
                    organization.Updated = dtNow;
                    organization.FkUpdatedBy = model.UserIdentity.Id;
                    await organizationRepository.UpdateAsync(organization);

                    try
                    {
                        // OrganizationActive is set to false after the repository update, just
                        // before the record is sent to the search index. An indexing failure is
                        // logged and does not stop the state change.
                        organization.OrganizationActive = false;
                        await elasticSearchService.CreateOrUpdateAsync(organization);
                    }
                    catch (Exception e)
                    {
                        Log.OnError(e);
                    }

                    break;
                // Any other requested state, including History, is rejected without changes.
                default:
                    return new GenericApiResponse(ErrorCodes.CantUpdateRecordState);
            }

            // Reached only after a case breaks normally. Each return above leaves before this
            // point, so the commit happens only for a completed transition.
            if (t != null)
                await t.CommitAsync();

            return response;
        }
        catch (Exception e)
        {
            // The exception is logged and rethrown unchanged. The using scope then releases the
            // transaction without a commit.
            Log.OnError(e);
            throw;
        }

    }
}
