using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Interfaces.Divisions;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Torsavex.CES.API.Core.Services.Setttings
{
	/// <summary>
	/// This is a service that have crud functions to crud divisions
	/// <para>Can list divisions</para>
	/// <para>Can Create divisions</para>
	/// <para>Can Update divisions</para>
	/// <para>Can Delete divisions</para>
	/// </summary>
	public class DivisionsService : IDivisionsService
	{
		private readonly IDivisionRepository divisionRepository;

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="divisionRepository"></param>
		public DivisionsService(IDivisionRepository divisionRepository)
		{
			this.divisionRepository = divisionRepository;
		}
		/// <summary>
		/// Search for Divisions
		/// </summary>
		/// <param name="model"></param>
		/// <returns>List of divisions</returns>
		public async Task<GenericApiResponse> SearchAsync(DivisionSearchModel model)
		{
			var sortBy = model.SortBy;
			if (string.IsNullOrEmpty(model.SortBy))
			{
				// Newest divisions first when no sort is given; the sort string is applied as a
				// dynamic expression over DivisionResultModel, so it must name its properties.
				sortBy = "DivisionId desc";
			}
			var paging = new PagingModel<DivisionResultModel>(model.PageNumber, model.PageSize);
			await paging.ExecuteAsync(async () =>
			{
				var query = divisionRepository.Select().Where(x => !x.Deleted && x.Active);
				// A null or empty id list means no filter on ids.
				if (model.DivisionIds != null&& model.DivisionIds.Any())
				{
					query = query.Where(e => model.DivisionIds.Contains(e.PkDivisionId));
				}
				if (!string.IsNullOrEmpty(model.Name))
				{
					// The name is wrapped in % for a contains match; % or _ typed by the user act
					// as wildcards.
					query = query.Where(e => EF.Functions.Like(e.Name, "%" + model.Name + "%"));
				}
				// The query is only stored here; paging runs it with the page number and size.
				paging.QueryAsync = query.AsQueryable()
				.Select(e => new DivisionResultModel()
				{
					DivisionId = e.PkDivisionId,
					Name = e.Name
				}).OrderBy(sortBy);
			});
			return new GenericApiResponse()
			{
				Code = ErrorCodes.Success ,
				Description = string.Empty,
				Data = paging
			};
			
		}
		/// <summary>
		/// Get a division by using DivisionPK
		/// </summary>
		/// <param name="model"></param>
		/// <returns>Division Info</returns>
		public async Task<GenericApiResponse> GetAsync(DivisionGetModel model)
		{
			// Inactive or soft-deleted divisions are reported as not found.
			var division =  await divisionRepository.Select().FirstOrDefaultAsync(x => x.PkDivisionId == model.DivisionId && !x.Deleted &&  x.Active);
            if (division is null)
                return new GenericApiResponse(ErrorCodes.DocumentNotFound);
			return new GenericApiResponse(ErrorCodes.Success)
			{
                Data = new DivisionResultModel()
				{
					DivisionId = division.PkDivisionId,
					Name = division.Name,
				}
            };
        }
		/// <summary>
		/// Create a new division
		/// </summary>
		/// <param name="model"></param>
		/// <returns>New Division Info</returns>
		public async Task<GenericApiResponse> CreateAsync(DivisionCreateModel model)
		{
			var newEntity = new Division
			{
				Name = model.Name,
				FkCreatedBy = model.UserIdentity.Id,
			};
			// Saving at once fills in the generated PkDivisionId returned below.
			await divisionRepository.AddAsync(newEntity, true);
			return new GenericApiResponse(ErrorCodes.Success)
			{
				Data = newEntity.PkDivisionId,
			};
		}
        /// <summary>
        /// Updated a division
        /// </summary>
        /// <param name="model"></param>
        /// <returns>Result</returns>
        public async Task<GenericApiResponse> UpdateAsync(DivisionUpdateModel model)
		{
			var entity = await divisionRepository.Get().FirstOrDefaultAsync(x => x.PkDivisionId == model.DivisionId && !x.Deleted && x.Active);
            if (entity is null)
               return new GenericApiResponse(ErrorCodes.DocumentNotFound);
            entity.Name = model.Name;
            // Local server time is stored as the audit stamp.
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;
            await divisionRepository.UpdateAsync(entity);
            return GenericApiResponse.Ok;
		}
		/// <summary>
		/// Delete a division
		/// </summary>
		/// <param name="model"></param>
		/// <returns>Result</returns>
		public async Task<GenericApiResponse> DeleteAsync(DivisionDeleteModel model)
		{
			var division = await divisionRepository.FirstOrDefaultAsync(x => x.PkDivisionId == model.DivisionId && !x.Deleted && x.Active);
			if (division is null)
				return new GenericApiResponse(ErrorCodes.DocumentNotFound);
			// Soft delete; the row stays so the hierarchy and audit fields keep pointing to it.
			division.Deleted = true;
			division.Updated = System.DateTime.Now;
			division.FkUpdatedBy = model.UserIdentity.Id;
			await divisionRepository.UpdateAsync(division);
			return GenericApiResponse.Ok;
		}
		/// <summary>
		/// List Divisions by DivisionTypeEnum
		/// </summary>
		/// <param name="divisionTypeEnum"></param>
		/// <returns>List of divisions</returns>
		public async Task<List<Filter>> GetListAsync(DivisionTypeEnum divisionTypeEnum)
		{
			// The cache key carries the type number, e.g. type 3 is kept under "divisiontype3";
			// this list includes inactive divisions because it filters only on Deleted.
			return await CacheManager.Lists.GetIfNotCreateAsync("divisiontype" + (int)divisionTypeEnum, async () =>
			{
				return await divisionRepository.Select().Where(o => !o.Deleted && o.FkDivisionTypeId == (int)divisionTypeEnum).Select(e => new Filter()
				{
					Id = e.PkDivisionId,
					Name = e.Name
				}).Distinct().OrderBy(o => o.Name).ToListAsync();
			});
		}
		/// <summary>
		/// List Divisions types
		/// </summary>
		/// <param name="model"></param>
		/// <returns>List of types</returns>
		public async Task<List<Filter>> GetTypeListAsync(ListModel model)
		{
			// Keyed by language, so "pt" and every other value are cached apart even though any
			// value other than "pt" yields the English names.
			return await CacheManager.Lists.GetIfNotCreateAsync("divisiontypeenum" + model.Lang, async () =>
			{
				// Every enum member needs a TextAttribute to be listed.
				return Enum.GetValues(typeof(DivisionTypeEnum)).ToListDynamic().Select(e => new Filter() { Id = (int)e, Name = model.Lang == "pt" ? ((DivisionTypeEnum)e).GetAttribute<TextAttribute>().pt : ((DivisionTypeEnum)e).GetAttribute<TextAttribute>().en }).ToList();
			});
		}
		/// <summary>
		/// List Divisions Hierarchical
		/// </summary>
		/// <returns>List of divisions in hierarchical mode</returns>
		public async Task<List<FilterNode>> GetDivisionHierarchicalTreeAsync()
		{
			// The whole tree is cached under one fixed key, so renames, creates and deletes here
			// do not refresh it.
			return await CacheManager.Lists.GetIfNotCreateAsync("divisionhierarchicaltree", async () =>
			{
				return await GetDivisionHierarchicalNodes(null);
			});
		}
		private async Task<List<FilterNode>> GetDivisionHierarchicalNodes(int? parentId)
		{
			List<FilterNode> childrenList = null;
			// Comparing with a null parentId selects the root divisions; like the other queries
			// this one skips deleted and inactive divisions.
			var dbChildren = divisionRepository.Select().Where(d => d.FkDivisionId == parentId && !d.Deleted && d.Active);
			foreach (var child in dbChildren)
			{
				// The list is created only when a first child is found, so a leaf division gets
				// null Children rather than an empty list, and an empty table gives a null tree.
				if (childrenList is null)
					childrenList = new List<FilterNode>();
				childrenList.Add(new FilterNode()
				{
					Id = child.PkDivisionId,
					Name = child.Name,
					Children = await GetDivisionHierarchicalNodes(child.PkDivisionId)
				});
			}
			return childrenList;
		}
	}
}
