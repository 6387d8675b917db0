/*
 * Runs TaskService.SearchAsync against a scratch database built from the EF model and a local
 * Redis holding the caller's session entry. Five services are stored with different states,
 * creators and history flags. The search returns only services 2 and 1, each tagged as the Service
 * object type. The session entry and the database are both removed in finally.
 */
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Repositories;
using Torsavex.CES.API.Core.Data.Repositories.Documents;
using Torsavex.CES.API.Core.Data.Repositories.Locations;
using Torsavex.CES.API.Core.Data.Repositories.Organizations;
using Torsavex.CES.API.Core.Data.Repositories.PointsOfCare;
using Torsavex.CES.API.Core.Data.Repositories.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Repositories.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Services.Services.Tasks;
using Torsavex.Redis;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class TaskSearchTests
{
    [Fact]
    public async Task TaskSearchListsOnlyTheCallersPendingCurrentServices()
    {
        // A scratch database built from the EF model, dropped at the end; the caller's profiles
        // sit in Redis under the session key the services read.
        var cs = "Server=127.0.0.1;Port=3306;Database=ces_test_svc3;Uid=ces;Pwd=ces;";
        var options = new DbContextOptionsBuilder<Context>().UseMySql(cs, ServerVersion.AutoDetect(cs)).Options;
        await using var context = new Context(options);
        await context.Database.EnsureDeletedAsync();
        await context.Database.EnsureCreatedAsync();
        // The discarded RedisProvider sets the static Redis connection that the caches read.
        _ = new RedisProvider("127.0.0.1:6379");
        var user = new UserIdentity { Id = 1, Username = "task-search-test", Language = "pt" };
        // With Id 1 and this username, the key is "1task-search-test", and "[]" stores an empty
        // JSON array under it.
        await CacheManager.UserSessions.SetAsync($"{user.Id}{user.Username}", "[]");
        try
        {
            // Each RecordStateTypeEnum value gets a row, with its number as the id, so every
            // service's FkRecordStateTypeId refers to an existing state.
            context.AddRange(Enum.GetValues<RecordStateTypeEnum>().Select(s => new RecordStateType { PkRecordStateTypeId = (int)s, Name = s.ToString() }));
            // User 1 is the caller; user 2 exists only to own service 5.
            context.AddRange(new User { PkUserId = 1, Username = "me", Email = "me@example.com", Name = "", DisplayName = "Me", Password = "" },
                             new User { PkUserId = 2, Username = "other", Email = "other@example.com", Name = "", DisplayName = "Other", Password = "" });
            static Service Row(int id, string name, RecordStateTypeEnum state, int createdBy, bool inHistory = false) => new()
            {
                PkServiceId = id, PkServiceVersion = 1, Code = $"S{id}", Name = name, FkRecordStateTypeId = (int)state,
                FkCreatedBy = createdBy, InHistory = inHistory, ServiceTexts = { new() { Language = "pt", Name = name } }
            };
            // Services 1 (Draft) and 2 (PendingApproval) are current and created by user 1, so
            // both are listed. Service 3 is Approved, 4 is in history and 5 was created by user 2,
            // so each of these is left out.
            context.AddRange(Row(1, "Licença de pesca", RecordStateTypeEnum.Draft, 1),
                             Row(2, "Cartão de cidadão", RecordStateTypeEnum.PendingApproval, 1),
                             Row(3, "Registo aprovado", RecordStateTypeEnum.Approved, 1),
                             Row(4, "Rascunho antigo", RecordStateTypeEnum.Draft, 1, inHistory: true),
                             Row(5, "Rascunho de outro", RecordStateTypeEnum.Draft, 2));
            await context.SaveChangesAsync();

            // All repositories share the one test context, so each of them sees the rows saved
            // above.
            var service = new TaskService(new RecordStateTypeRepository(context), new OrganizationRepository(context), new DocumentRepository(context),
                new LocationRepository(context), new PointOfCareRepository(context), new ServiceRepository(context), new ServicesPointsOfCareRepository(context));

            // Pending states only, current versions only, and only what the caller may see.
            var result = await service.SearchAsync(new TaskSearchModel { UserIdentity = user, PageNumber = 0, PageSize = 10 });
            var page = result.Data as PagingModel<TaskResultModel>;
            Assert.Equal(ErrorCodes.Ok, result.Code);
            // The expected order puts service 2 before service 1, so this assertion also fixes the
            // order the search returns, which is not id order.
            Assert.Equal(new[] { "Cartão de cidadão", "Licença de pesca" }, page.PageResult.Select(r => r.Name));
            Assert.All(page.PageResult, r => Assert.Equal((int)ObjectTypeEnum.Service, r.ObjectTypeId));
        }
        finally
        {
            // Removes the session entry that was written before the try.
            await CacheManager.UserSessions.DeleteAsync($"{user.Id}{user.Username}");
            await context.Database.EnsureDeletedAsync();
        }
    }
}
