using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Data.Extensions;

public static class DbContextExtensions
{
    /// <summary>
    /// Saves entities of type T whose key values the caller has set. MariaDB takes explicit values
    /// for AUTO_INCREMENT columns (and moves the counter past them), so no identity-insert switch is
    /// needed around the save.
    /// </summary>
    public static async Task<int> SaveChangesWithIdentityInsertAsync<T>(this DbContext context) where T : class
    {
        return await context.SaveChangesAsync();
    }
}
