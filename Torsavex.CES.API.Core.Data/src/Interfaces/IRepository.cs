using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Storage;

namespace Torsavex.CES.API.Core.Data.Interfaces;

/// <summary>
/// Data access for one entity type; Repository&lt;T&gt; implements it over the Context.
/// </summary>
public interface IRepository<T> where T : class
{
    /// <summary>Creates the database schema when it does not exist yet.</summary>
    Task<bool> EnsuredCreated();

    /// <summary>Whether the database can be reached.</summary>
    Task<bool> Exists();

    Task<IDbContextTransaction> CreateTransactionAsync();

    /// <summary>Tracked query over the entity set.</summary>
    IQueryable<T> Get();

    /// <summary>Untracked query over the entity set.</summary>
    IQueryable<T> Select();

    Task<int> SaveChangesAsync();

    /// <summary>Adds the entity, saving at once unless saveChanges is false.</summary>
    Task AddAsync(T entity, bool saveChanges = true);

    Task AddAsync(List<T> entities, bool saveChanges = true);

    /// <summary>Adds and saves entities whose key values are set by the caller.</summary>
    Task AddAsyncWithoutIdentity(T entity);

    Task AddAsyncWithoutIdentity(List<T> entities);

    Task<bool> AnyAsync(Expression<Func<T, bool>> predicate = null);

    Task<T> FirstOrDefaultAsync(Expression<Func<T, bool>> predicate = null);

    Task<bool> UpdateAsync(T entity);

    Task DeleteAsync(T entity);

    /// <summary>Runs a procedure call whose result set maps onto T.</summary>
    Task<List<T>> CallProcedure(string proc, params object[] p);

    Task<T> CloneDeepAsync(T src);

    Task<T> CloneAsync(T src);

    IQueryable<T> ExecuteSql(string expression);
}
