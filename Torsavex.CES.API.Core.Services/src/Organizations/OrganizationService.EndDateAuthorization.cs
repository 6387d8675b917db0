using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Torsavex.CES.API.Core.Domain.Models.Projects;
using Torsavex.CES.API.Core.Domain.Models.Projects.Settings;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Services.Interfaces.Organizations;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        public async Task<IEnumerable<OrganizationEndDateResultModel>>
            GetEndDateAuthorizationOrganizations(int days)
        {
            // The results are loaded first, and the days filter then runs in memory against
            // the local clock.
            var ret = await _unitOfWork.OrganizationService
                .GetEndDateAuthorizationOrganizations(days);

            // Math.Abs makes both end dates that many days ahead and that many days past match.
            // Comparing .Date values ignores time of day, so the difference is always a whole
            // number of days. EndDate.Value throws if any returned row has a null EndDate.
            var ret2 = ret.Where(o =>
                (Math.Abs((o.EndDate.Value.Date - DateTime.Now.Date)
                    .TotalDays) == days)).ToList();

            return ret2;
        }
    }
}
