/*
 * Changes an organization's review status inside one database transaction, stamping the
 * organization and its related rows with a single UTC time. It loads the organization and checks
 * permission through CanChangeState. It reads the target status and flags from the first
 * ChangeOrganizationState row. Depending on that status, it obsoletes or approves the linked
 * organizations, locations, documents, services and points of care. It then saves through
 * HandleSave and sends a state email, committing only when the save returns 200; any exception
 * rolls the whole change back.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Admin;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Mail;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Organizations 
{
    public partial class OrganizationService : IOrganizationService
    {
        public async Task<GenericApiResponse> ChangeState(OrganizationChangeStateModel model, bool OverridePermission)
        {
            // One timestamp is reused for LastUpdate, ObsoletedDate, ApprovedDate and DateReverted
            // so every row touched by this change carries the same time.
            DateTime dtNow = DateTime.UtcNow;
            using (var trans = await _dbContext.Database.BeginTransactionAsync())
            {
                try
                {
                    var organization = await getOrganization(model);


                    if (organization is null)
                    {
                        return new GenericApiResponse(400, "Could not find Organization.");
                    }

                    // Snapshot taken before any field is modified; its StatusID is read below as
                    // the status the organization had before this change.
                    var oldOrganization = new Organization(organization, _dbContext);

                    organization.LastUpdate = dtNow;
                    organization.LastUpdatedBy = _auth.CESPerson.PersonIdentifier;

                    // No filter is applied, so whichever row comes first supplies NewStatus and
                    // the flags. If the set is empty this is null, the read below throws, and the
                    // catch rolls back with a 500.
                    var changeOrganizationState = _dbContext.ChangeOrganizationState.FirstOrDefault();

                    (bool canChangeState, string statusMsg) = await CanChangeState(organization.StatusID, OverridePermission);

                    if (!canChangeState)
                    {
                        return new GenericApiResponse(400, statusMsg);
                    }
                    GenericApiResponse statusChange = await ChangeOccurred(model, organization, dtNow);


                    var organizationService = OrganizationServices(organization.OrgID);
                    var organizationLocation = OrganizationLocations(organization.OrgID);
                    var organizationDocument = OrganizationDocument(organization.OrgID);
                    var pointsOfCare = PointsOfCare(organization.OrgID);

                    // Links where the organization is either parent or child, limited to status 3
                    // or 4.
                    var organizationsToCopy = _dbContext.OrganizationsOrganizations.Where(x => (x.ParentOrgID == organization.OrgID || x.ChildOrgID == organization.OrgID) && (x.StatusID == 4 || x.StatusID == 3)).ToList();

                    // Links where the organization is the child, with no status limit. A row can
                    // appear in both lists; it is the same tracked entity, so it is just stamped
                    // twice.
                    var organizationAttributionToCopies = _dbContext.OrganizationsOrganizations.Where(x => x.ChildOrgID == organization.OrgID).ToList();

                    // Example: moving to status 2 from an old status of 3 obsoletes everything,
                    // but moving to 2 from status 1 does not. Moving to 1 obsoletes only when
                    // DeactivateOrganization is set.
                    bool obsoleteRelated = (changeOrganizationState.NewStatus == 1 && changeOrganizationState.DeactivateOrganization)
                                           || (changeOrganizationState.NewStatus == 2 && oldOrganization.StatusID == 3);

                    if (obsoleteRelated)
                    {
                        organizationsToCopy.ForEach(d => d.ObsoletedDate = dtNow);
                        organizationAttributionToCopies.ForEach(d => d.ObsoletedDate = dtNow);
                        organizationLocation.ForEach(d => d.ObsoletedDate = dtNow);
                        organizationDocument.ForEach(d => d.ObsoletedDate = dtNow);
                        organizationService.ForEach(d => d.ObsoletedDate = dtNow);
                        pointsOfCare.ForEach(d => d.ObsoletedDate = dtNow);
                    }

                    // Any NewStatus other than 1, 2 or 3 leaves this at 0, and the organization is
                    // then saved with StatusID 0.
                    int statusId = 0;
                    switch (changeOrganizationState.NewStatus)
                    {
                        case 1:
                            statusId = (int)Enums.CESStatuses.New;
                            if (changeOrganizationState.DeactivateOrganization)
                            {
                                organization.IsActive = false;
                            }
                            break;

                        case 2:
                            organization.IsActive = false;
                            statusId = (int)Enums.CESStatuses.Pending;
                            break;
                        case 3:
                            statusId = (int)Enums.CESStatuses.Approved;
                            organization.IsActive = true;
                            organization.ApprovedDate = dtNow;
                            organizationsToCopy.ForEach(d => d.ApprovedDate = dtNow);
                            organizationAttributionToCopies.ForEach(d => d.ApprovedDate = dtNow);
                            organizationLocation.ForEach(d => d.ApprovedDate = dtNow);
                            organizationDocument.ForEach(d => d.ApprovedDate = dtNow);
                            organizationService.ForEach(d => d.ApprovedDate = dtNow);
                            pointsOfCare.ForEach(d => d.ApprovedDate = dtNow);


                            // Only edits not yet reverted are loaded; the IsReverted != true test
                            // also matches null. Each one is marked reverted so a later approval
                            // skips it.
                            if (changeOrganizationState.RevertEditFields)
                            {
                                var editedFields = _dbContext.EditedFields.Where(t => t.OrgID == organization.OrgID
                                                                                && t.IsReverted != true).ToList();

                                foreach (var editField in editedFields)
                                {
                                    // The edit is applied to the organization and to its data row
                                    // before being flagged, all within the same transaction.
                                    UpdateEditField(editField, organization);
                                    UpdateDataRow(editField, _dbContext);
                                    editField.IsReverted = true;
                                    editField.DateReverted = dtNow;
                                }
                            }

                            organization.LastVerificationDate = dtNow;
                            organization.IsVerified = true;
                            _dbContext.UpdateRange(organizationService);
                            _dbContext.UpdateRange(organizationLocation);
                            _dbContext.UpdateRange(organizationDocument);
                            _dbContext.UpdateRange(organizationsToCopy);
                            _dbContext.UpdateRange(organizationAttributionToCopies);
                            _dbContext.UpdateRange(pointsOfCare);
                            break;
                    }

                    organization.StatusID = statusId;
                    _dbContext.UpdateRange(organization);
                    // When the save does not return 200, the method returns without committing.
                    // Disposing the transaction at the end of the using block then discards the
                    // changes.
                    var result = HandleSave();
                    if (result.Status == 200)
                    {
                        // The email is sent before the commit, so an exception here rolls back the
                        // status change. A failed email result, by contrast, still commits and
                        // returns 200 with the email's information text.
                        var emailResult = await _emailService.SendOrganizationStateEmail(model, _dbContext);
                        await trans.CommitAsync();
                        return new GenericApiResponse(200, emailResult.Success ? "Success" : emailResult.Information);
                    }
                    return result;

                }
                catch (Exception e)
                {
                    // Undoes every update made since the transaction began, including edit-field
                    // reverts, before returning the exception message as a 500.
                    await trans.RollbackAsync();
                    return new GenericApiResponse(500, e.Message);
                }
            }
        }
    }

}
