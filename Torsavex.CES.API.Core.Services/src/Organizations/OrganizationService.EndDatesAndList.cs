/*
 * Reads organizations and their texts from the repository and projects them into result models.
 * CheckEndDateAsync loads every organization with an end date, taking its Portuguese name, then
 * keeps those whose end date is exactly 30 days away from today. GetListAsync returns a
 * name-sorted list of non-deleted organizations, narrowed by record state and optional flags.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Organizations
{
	public partial class OrganizationService : IOrganizationService
	{
		public async Task<IEnumerable<OrganizationEndDateResultModel>> CheckEndDateAsync()
		{
			var organizations = await organizationRepository.Select()
					.Include(x => x.OrganizationTexts)
					.Where(o => o.EndDate != null)
					.Select(o => new OrganizationEndDateResultModel
					{
						IdVersion = new IdVersion(o.PkOrganizationId, o.PkOrganizationVersion),
						ParentIdVersion = new IdVersion(o.FkOrganizationParentId, o.FkOrganizationParentVersion),
						Code = o.Code,
						Name = o.OrganizationTexts.Where(t => t.Language == LanguagesEnum.pt.ToString()).FirstOrDefault().Name,
						EndDate = o.EndDate,
					}).ToListAsync();

			// The filter runs in memory on the loaded list. Math.Abs matches dates 30 days ahead
			// and 30 days past alike, and the result is lazy, so DateTime.Now is read when the
			// caller enumerates it.
			var organizationsResult = organizations
				.Where(o => Math.Abs(((DateTime)o.EndDate).Date.Subtract(DateTime.Now.Date).TotalDays) == 30);

			return organizationsResult;
		}

			public async Task<List<Filter>> GetListAsync(ListModel model)
		{
			// Overwrites whatever language the caller sent. Names are always read in Portuguese.
			model.Lang = "pt";

			if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
			{
				return null;
			}

			// OnlyPublishState keeps only Approved records; otherwise Draft, Submitted and
			// PendingApproval are included too. A null CanHaveServices or CanHavePointsOfCare
			// applies no filter. Distinct runs before sorting by name.
			var query = await organizationRepository.Select()
				.Include(x => x.OrganizationTexts)
				.Where(o => !o.Deleted)
				.Where(o => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved :
					o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved
					|| o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft
					|| o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted
					|| o.FkRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval)
				.Where(o => model.CanHaveServices != null ? o.CanHaveServices == model.CanHaveServices : true)
				.Where(o => model.CanHavePointsOfCare != null ? o.CanHavePointsOfCare == model.CanHavePointsOfCare : true)
				.Select(o => new Filter
				{
					Id3 = new IdVersion(o.PkOrganizationId, o.PkOrganizationVersion),
					Name = o.OrganizationTexts.Where(t => t.Language == model.Lang).FirstOrDefault().Name,
					State = o.FkRecordStateTypeId
				})
				.Distinct()
				.OrderBy(o => o.Name)
				.ToListAsync();

			return query;
		}
	}
}
