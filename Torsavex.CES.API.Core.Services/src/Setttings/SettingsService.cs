/*
 * Builds lookup lists of id and name pairs for settings screens, each kept in the shared
 * CacheManager.Lists store under a key built from the list name and its inputs, and built only
 * when that key is not yet cached. Language, object type and parameter type lists come from enum
 * values, with names from each value's TextAttribute in Portuguese or English. Record state and
 * permission lists are queried from the two injected repositories. Every method that takes a
 * ListModel returns null when its language is not a LanguagesEnum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Interfaces.Permissions;
using Torsavex.CES.API.Core.Data.Interfaces.RecordStateTypes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class SettingsService : ISettingsService
    {
        private readonly IRecordStateTypeRepository recordStateTypeRepository;
        private readonly IPermissionRepository permissionRepository;

        public SettingsService(IRecordStateTypeRepository recordStateTypeRepository, IPermissionRepository permissionRepository)
        {
            this.recordStateTypeRepository = recordStateTypeRepository;
            this.permissionRepository = permissionRepository;
        }

        /// <summary>
        /// Each LanguagesEnum value becomes a Filter with its numeric value as Id and its enum name
        /// as Name, so the same names can be passed back as model.Lang.
        /// </summary>
        public async Task<List<Filter>> LanguageListAsync()
        {
            return await CacheManager.Lists.GetIfNotCreateAsync("languages", async () => Enum.GetValues(typeof(LanguagesEnum)).ToListDynamic().
               Select(e => { return new Filter { Id = (int)e, Name = e.ToString() }; }).ToList()
            , false);
        }

        public async Task<List<Filter>> ObjectTypeListAsync(ListModel model)
        {
            // Enum.IsDefined with a string compares it against the enum's names, so Lang must
            // match a name exactly, including case.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

            // The language is part of the cache key, so each language keeps its own translated
            // list.
            return await CacheManager.Lists.GetIfNotCreateAsync("objecttypes" + model.Lang, async () =>
            {
                // Menu, AccessPlan and Workflow are left out; every other object type is listed.
                // Any language other than "pt" gets the English text.
                return Enum.GetValues(typeof(ObjectTypeEnum)).ToListDynamic().
                Where(o => (int)o != (int)ObjectTypeEnum.Menu
                            && (int)o != (int)ObjectTypeEnum.AccessPlan
                            && (int)o != (int)ObjectTypeEnum.Workflow
                ).Select(e => { return new Filter { Id = (int)e, Name = model.Lang == "pt" ? ((ObjectTypeEnum)e).GetAttribute<Domain.Attributes.TextAttribute>().pt : ((ObjectTypeEnum)e).GetAttribute<Domain.Attributes.TextAttribute>().en }; }).ToList();
            }, false);
        }

        public async Task<List<Filter>> ParameterTypeListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

            return await CacheManager.Lists.GetIfNotCreateAsync("parametertypes" + model.Lang, async () =>
            {
                return Enum.GetValues(typeof(ParameterTypeEnum)).ToListDynamic().
                Select(e => { return new Filter { Id = (byte)e, Name = model.Lang == "pt" ? ((ParameterTypeEnum)e).GetAttribute<Domain.Attributes.TextAttribute>().pt : ((ParameterTypeEnum)e).GetAttribute<Domain.Attributes.TextAttribute>().en }; }).ToList();
            }, false);
        }

        public async Task<List<Filter>> GetRecordStatesListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

            // ForLocation.Value is read both here and in the query, so ForLocation must have a
            // value. A Portuguese request for locations uses the key "recordstatesptTrue", because
            // bool.ToString gives "True" or "False".
            return await CacheManager.Lists.GetIfNotCreateAsync("recordstates" + model.Lang + model.ForLocation.Value.ToString(), async () =>
            {
                // Deleted states are skipped; when ForLocation is true only Approved, Draft and
                // Extinct are kept. Name is the text in the requested language, and the list is
                // de-duplicated and sorted by that name.
                var list = await recordStateTypeRepository.Select().
                Include(x => x.RecordStateTypeTexts).Where(o => !o.Deleted).
                Where(o => model.ForLocation.Value ? (o.PkRecordStateTypeId == (int)RecordStateTypeEnum.Approved || o.PkRecordStateTypeId == (int)RecordStateTypeEnum.Draft || o.PkRecordStateTypeId == (int)RecordStateTypeEnum.Extinct) : true).
                Select(e => new Filter
                {
                    Id = e.PkRecordStateTypeId,
                    Name = e.RecordStateTypeTexts.Where(t => t.Language == model.Lang).FirstOrDefault().Name
                }).Distinct().OrderBy(o => o.Name).
                ToListAsync();

                return list;
            }, true);
        }

        public async Task<List<Filter>> GetPermissionsListAsync(ListModel model)
        {
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

            return await CacheManager.Lists.GetIfNotCreateAsync("permissions" + model.Lang, async () =>
            {
                // Non-deleted permissions are named by their text in the requested language,
                // de-duplicated and sorted by name; unlike record states, the cache key depends
                // only on the language.
                return await permissionRepository.Select().Include(x => x.PermissionsTexts).Where(o => !o.Deleted).
                    Select(e => new Filter {
                        Id = e.PkPermissionId,
                        Name = e.PermissionsTexts.Where(t => t.Language == model.Lang).FirstOrDefault().Name
                    }).Distinct().OrderBy(o => o.Name).
                    ToListAsync();
            }, false);
        }
    }
}
