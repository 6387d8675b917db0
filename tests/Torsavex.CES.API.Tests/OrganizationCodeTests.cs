/*
 * Checks OrganizationService.GenerateNewCode on a scratch database built from the EF model. With
 * no organizations the code ends in 1. After organizations 7 and 41 are stored, with 41 in two
 * versions, the code ends in 42. Only the repository is given to the service; its other
 * dependencies are null.
 */
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Repositories.Organizations;
using Torsavex.CES.API.Core.Services.Organizations;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class OrganizationCodeTests
{
    [Fact]
    public async Task GenerateNewCodeFollowsTheHighestOrganizationId()
    {
        // A scratch database built from the EF model, dropped at the end.
        var cs = "Server=127.0.0.1;Port=3306;Database=ces_test_svc2;Uid=ces;Pwd=ces;";
        var options = new DbContextOptionsBuilder<Context>().UseMySql(cs, ServerVersion.AutoDetect(cs)).Options;
        await using var context = new Context(options);
        await context.Database.EnsureDeletedAsync();
        await context.Database.EnsureCreatedAsync();
        try
        {
            var service = new OrganizationService(new OrganizationRepository(context), null, null, null, null, null, null, null, null, null);

            // An empty table starts the codes at 1.
            Assert.Equal("COD-AZ-ENT-0000000001", await service.GenerateNewCode());

            // The user and the record state are stored because each organization row refers to
            // them through FkCreatedBy and FkRecordStateTypeId.
            context.Add(new User { PkUserId = 1, Username = "admin", Email = "admin@example.com", Name = "Admin", DisplayName = "Admin", Password = "x" });
            context.Add(new RecordStateType { PkRecordStateTypeId = 5, Name = "Approved" });
            static Organization Row(int id, int version) => new() { PkOrganizationId = id, PkOrganizationVersion = version, Code = $"ORG-{id}-{version}", FkRecordStateTypeId = 5, FkCreatedBy = 1 };
            // Id 41 appears twice, with versions 1 and 2. A count of rows would give 3 and so a
            // code ending in 4, whereas the highest id plus one gives 42.
            context.AddRange(Row(7, 1), Row(41, 1), Row(41, 2));
            await context.SaveChangesAsync();

            // The next code is one past the highest id, whatever the versions, padded to ten digits.
            Assert.Equal("COD-AZ-ENT-0000000042", await service.GenerateNewCode());
        }
        finally
        {
            await context.Database.EnsureDeletedAsync();
        }
    }
}
