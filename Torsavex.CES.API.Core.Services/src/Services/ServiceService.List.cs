/*
 * Builds a sorted list of non-deleted service versions, named in the requested language, and
 * returns null when that language is not a LanguagesEnum value.
 */
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services
{
    public partial class ServiceService : IServiceService
    {
        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            if (Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return await serviceRepository.Select()
                 .Include(x => x.ServiceTexts)
                 .Where(o => !o.Deleted)
                 .Where(o => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved : o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved || o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Draft)
                 .Select(e => new Filter() { Id3 = new IdVersion(e.PkServiceId, e.PkServiceVersion), Name = e.ServiceTexts.FirstOrDefault(t => t.Language == model.Lang).Name, State = e.FkRecordStateTypeId })
                 .Distinct()
                .OrderBy(o => o.Name).ToListAsync();
            }

            // Callers must handle null here, not an empty list.
            return null;
        }
    }
}
