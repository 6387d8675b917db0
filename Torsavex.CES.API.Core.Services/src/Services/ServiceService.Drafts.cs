/*
 * Creates an editable draft of a stored service, either as the next version of the same service or
 * as a brand-new service. The source row is loaded by id and version with its child collections
 * and cloned. The clone is stamped as a draft with its audit and approval fields reset, then
 * added. Each child row is then pointed at the draft's version and attached to it, and a final
 * update saves the whole graph. Organization and point-of-care links follow only when the draft
 * continues the same service.
 */
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Documents;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Services.Interfaces.Documents;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Recipients;
using Torsavex.CES.API.Core.Services.Interfaces.Users;
using LinqKit;
using Microsoft.AspNetCore.Identity;
using ServiceResultModel = Torsavex.CES.API.Core.Domain.Models.Services.ServiceResultModel;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Torsavex.CES.API.Core.Services.Services;
public partial class ServiceService: IServiceService
{
    /// <summary>
    /// Returns null when the requested id and version do not exist, and otherwise returns the saved
    /// draft. UserId becomes the creator, and newObj chooses between a new version of the same
    /// service and a new service with its own id and code.
    /// </summary>
    private async Task<Data.Entities.Services.Service> CreateDraftFrom(IdVersion service, int UserId, bool newObj = false)
    {

        // The lookup matches the exact id and version. Every child collection the loops below walk
        // is included here, since a collection left out would be empty and so would not reach the
        // draft.
        Data.Entities.Services.Service? oldService = await serviceRepository.Select()
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.ServiceTexts)
            .Include(x => x.ServiceExternalSystems)
            .Include(x => x.ServiceRelateds)
            .Include(x => x.ServiceVirtual)
            .Include(x => x.ServiceSupport)
            .Include(x => x.ServicesLegislations)
            .Include(x => x.ServicesServiceRules)
            .Include(x => x.Recipients)
            .Include(x => x.Requirements)
            .Include(x => x.ServiceExternalRequirements)
            .Include(x => x.ServicesPointsOfCares)
            .Include(x => x.ServicesOrganizations)
            .FirstOrDefaultAsync(o => o.PkServiceId == service.Id && o.PkServiceVersion == service.Version);
        if (oldService == null)
        {
            return null;
        }

        // The draft starts from a clone of the loaded source; its id, version and audit fields are
        // overwritten below.
        Data.Entities.Services.Service? newService = await serviceRepository.CloneAsync(oldService);
        if (newObj)
        {
            // A new service takes the next id of its sequence and a new code, and always starts
            // at version 1.
            newService.PkServiceId = await fnSequenceRepository.GetNextValueAsync("service_sequence");
            newService.PkServiceVersion = 1;
            newService.Code = await GenerateNewCode();
        }
        else
        {
            // The next version is one past the highest version stored for this id, not one past
            // the source version. For example, drafting from version 2 when versions 1 to 3 exist
            // gives version 4.
            newService.PkServiceVersion = (await serviceRepository.Select()
                .Where(x => x.PkServiceId == service.Id)
                .MaxAsync(x => x.PkServiceVersion)) + 1;
        }

        // Audit and approval fields are cleared so the draft carries nothing from the source's
        // approval. It starts outside history in the Draft state, with the creation time taken
        // from local time.
        newService.Created = DateTime.Now;
        newService.FkCreatedBy = UserId;
        newService.Updated = null;
        newService.FkUpdatedBy = null;
        newService.ApprovedDate = null;
        newService.FkApprovedBy = null;
        newService.ApprovedVersion = null;
        newService.InHistory = false;
        newService.FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft;

        // The draft row is added before any child rows are attached; the update at the end saves
        // them with it.
        await serviceRepository.AddAsync(newService, true);

        // Service Texts
        foreach (Data.Entities.Services.ServiceText st in oldService.ServiceTexts)
        {
            // Each text row has its key zeroed and its version moved to the draft. The same
            // pattern follows for external systems, related services, recipients, requirements and
            // external requirements.
            st.PkServiceTextId = 0;
            st.FkServiceVersion = newService.PkServiceVersion;

            newService.ServiceTexts.Add(st);
        }

        // Service External Systems
        foreach (Data.Entities.Services.ServiceExternalSystem es in oldService.ServiceExternalSystems)
        {
            es.PkServiceExternalId = 0;
            es.FkServiceVersion = newService.PkServiceVersion;

            newService.ServiceExternalSystems.Add(es);
        }

        // Service Related
        foreach (Data.Entities.Services.ServiceRelated sr in oldService.ServiceRelateds)
        {
            sr.PkServiceRelatedId = 0;
            sr.FkServiceVersion = newService.PkServiceVersion;

            newService.ServiceRelateds.Add(sr);
        }

        // Services Legislations
        foreach (Data.Entities.Services.ServicesLegislation sl in oldService.ServicesLegislations)
        {
            // Legislation links keep their key fields and only take the draft's version, and
            // service rule links below are handled the same way.
            sl.FkServiceVersion = newService.PkServiceVersion;

            newService.ServicesLegislations.Add(sl);
        }

        // Services Service Rules
        foreach (Data.Entities.Services.ServicesServiceRule ssr in oldService.ServicesServiceRules)
        {
            ssr.FkServiceVersion = newService.PkServiceVersion;

            newService.ServicesServiceRules.Add(ssr);
        }

        // Service Recipients
        foreach (Data.Entities.Recipients.Recipient r in oldService.Recipients)
        {
            r.PkRecipientId = 0;
            r.FkServiceVersion = newService.PkServiceVersion;

            newService.Recipients.Add(r);
        }

        // Service Requirements
        foreach (Data.Entities.Requirements.Requirement rq in oldService.Requirements)
        {
            rq.PkRequirementId = 0;
            rq.FkServiceVersion = newService.PkServiceVersion;

            newService.Requirements.Add(rq);
        }

        // External Requirements
        foreach (Data.Entities.Services.ServiceExternalRequirement sera in oldService.ServiceExternalRequirements)
        {
            sera.PkExternalRequirementId = 0;
            sera.FkServiceVersion = newService.PkServiceVersion;

            newService.ServiceExternalRequirements.Add(sera);
        }

        // Service Virtual and Service Support, one row each under the draft's id and version
        if (oldService.ServiceVirtual != null)
        {
            // These rows are keyed by service id and version. For a new service the id is the
            // fresh sequence value, so these rows follow the new identity.
            oldService.ServiceVirtual.PkServiceId = newService.PkServiceId;
            oldService.ServiceVirtual.PkServiceVersion = newService.PkServiceVersion;

            newService.ServiceVirtual = oldService.ServiceVirtual;
        }

        if (oldService.ServiceSupport != null)
        {
            oldService.ServiceSupport.PkServiceId = newService.PkServiceId;
            oldService.ServiceSupport.PkServiceVersion = newService.PkServiceVersion;

            newService.ServiceSupport = oldService.ServiceSupport;
        }

        // Services Organization
        if (!newObj)
        {
            // Links get a fresh created date and lose their approved and obsoleted dates, so they
            // start unapproved on the draft just as the service does. A new service skips this
            // block and starts with no organization or point-of-care links.
            foreach (Data.Entities.Services.ServicesOrganization so in oldService.ServicesOrganizations)
            {
                so.FkServiceVersion = newService.PkServiceVersion;
                so.CreatedDate = DateTime.Now;
                so.ApprovedDate = null;
                so.ObsoletedDate = null;
                newService.ServicesOrganizations.Add(so);
            }

            // Services Points Of Care
            foreach (Data.Entities.Services.ServicesPointsOfCare oldSpoc in oldService.ServicesPointsOfCares)
            {
                oldSpoc.FkServiceVersion = newService.PkServiceVersion;
                oldSpoc.CreatedDate = DateTime.Now;
                oldSpoc.ApprovedDate = null;
                oldSpoc.ObsoletedDate = null;
                newService.ServicesPointsOfCares.Add(oldSpoc);
            }
        }

        // Persists the child rows attached above together with the draft.
        await serviceRepository.UpdateAsync(newService);

        // The returned entity holds the assigned id and version and the attached child rows in its
        // collections.
        return newService;
    }
}
