/*
 * Searches legislations through LegislationsService on a scratch database built from the EF model.
 * Three rows are stored, each with a Portuguese and an English text, and one of them is marked
 * deleted. A Portuguese caller searching "Lei" gets only L1 with its Portuguese name, and a search
 * for "act" finds nothing.
 */
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Repositories.Legislations;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;
using Torsavex.CES.API.Core.Services.Setttings;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class SettingsSearchTests
{
    [Fact]
    public async Task LegislationSearchMatchesNameInCallersLanguageAndSkipsDeleted()
    {
        // A scratch database built from the EF model, dropped at the end.
        var cs = "Server=127.0.0.1;Port=3306;Database=ces_test_svc1;Uid=ces;Pwd=ces;";
        var options = new DbContextOptionsBuilder<Context>().UseMySql(cs, ServerVersion.AutoDetect(cs)).Options;
        await using var context = new Context(options);
        await context.Database.EnsureDeletedAsync();
        await context.Database.EnsureCreatedAsync();
        try
        {
            // Name holds the English text, so "act" appears both in Name and in the en texts. The
            // Portuguese caller finding nothing shows that neither is matched for that caller.
            static Legislation Row(string code, string pt, string en, bool deleted = false) => new()
            {
                Code = code, Name = en, Deleted = deleted,
                LegislationTexts = { new() { Language = "pt", Name = pt }, new() { Language = "en", Name = en } }
            };
            // L3 also has "Lei" in its Portuguese name, so its absence from the first search comes
            // only from Deleted being true.
            context.AddRange(Row("L1", "Lei do trabalho", "Labour act"),
                             Row("L2", "Código civil", "Civil code"),
                             Row("L3", "Lei revogada", "Repealed act", deleted: true));
            await context.SaveChangesAsync();

            var service = new LegislationsService(new LegislationRepository(context));
            var user = new UserIdentity { Id = 1, Language = "pt" };

            var lei = (await service.SearchAsync(new LegislationSearchModel { Name = "Lei", UserIdentity = user })).Data as PagingModel<LegislationResultModel>;
            Assert.Equal(new[] { "L1" }, lei.PageResult.Select(r => r.Code));
            // The returned Name is the pt text, not the Name column, which holds the English text.
            Assert.Equal("Lei do trabalho", lei.PageResult.Single().Name);

            // "act" is only in the English names, so a Portuguese caller finds nothing.
            var act = (await service.SearchAsync(new LegislationSearchModel { Name = "act", UserIdentity = user })).Data as PagingModel<LegislationResultModel>;
            // RecordsTotal counts all matches, not just one page, so 0 means no row matched at
            // all.
            Assert.Equal(0, act.RecordsTotal);
        }
        finally
        {
            await context.Database.EnsureDeletedAsync();
        }
    }
}
