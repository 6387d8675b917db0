/*
 * Reads the next number for a named key from the database's GetNextValue function, using the
 * repository's raw SQL query.
 */
using Torsavex.CES.API.Core.Data.Repositories;
using Microsoft.EntityFrameworkCore;
using MySqlConnector;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Data.Functions
{
    public class FnSequenceRepository : Repository<FnSequence>, IFnSequenceRepository
    {
        #region Constructors

        public FnSequenceRepository(Context dbContext) : base(dbContext)
        {
        }

        #endregion

        #region Methods

        public async Task<int> GetNextValueAsync(string Key)
        {
            // Key is escaped and spliced into the SQL text, with null becoming an empty key. If no
            // row comes back, FirstOrDefault returns null and reading NextValue throws.
            return (await ExecuteSql("SELECT GetNextValue('" + MySqlHelper.EscapeString(Key ?? string.Empty) + "');")
                .ToListAsync())
                .FirstOrDefault()
                .NextValue;
        }

        #endregion
    }
}
