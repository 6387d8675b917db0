/*
 * Wraps an Entity Framework Core DbContext as a generic data layer for one entity type, for
 * subclasses to build on. The constructor caches the context's DbSet for T, and every query, add,
 * update, delete and raw-SQL call goes through that set or the context. Add methods can defer
 * saving, so several adds can share one SaveChangesAsync call or one transaction from
 * CreateTransactionAsync. UpdateAsync and DeleteAsync always save at once. Most failures are
 * rethrown wrapped in RepositoryException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Exceptions;
using Torsavex.CES.API.Core.Data.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using Torsavex.CES.API.Core.Data.Extensions;

namespace Torsavex.CES.API.Core.Data.Repositories;

public abstract class Repository<T> : IRepository<T> where T : class
{
    protected DbContext DbContext => _dbContext;
    private readonly DbContext _dbContext;
    private readonly DbSet<T> databaseSet;

    public Repository(DbContext dbContext)
    {
        _dbContext = dbContext;
        // The null-conditional leaves databaseSet null when no context is passed, and any
        // set-based method then throws.
        databaseSet = _dbContext?.Set<T>();
    }

    /// <inheritdoc />
    public async Task<bool> EnsuredCreated() => await _dbContext.Database.EnsureCreatedAsync();

    /// <inheritdoc />
    public async Task<bool> Exists() => await _dbContext.Database.CanConnectAsync();

    /// <inheritdoc />
    public async Task<IDbContextTransaction> CreateTransactionAsync()
    {
        // Any failure to begin the transaction is rethrown wrapped in RepositoryException.
        try
        {
            return await _dbContext.Database.BeginTransactionAsync();
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public IQueryable<T> Get()
    {
        // Results are tracked, so changes made to them are written by the next SaveChangesAsync.
        return databaseSet.AsSplitQuery();
    }

    public IQueryable<T> Select()
    {
        // Results are not tracked, so changes to them are not saved unless the entity is passed to
        // UpdateAsync.
        return databaseSet.AsNoTracking().AsSplitQuery();
    }

    /// <inheritdoc />
    public async Task<int> SaveChangesAsync()
    {
        try
        {
            return await _dbContext.SaveChangesAsync();
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public async Task AddAsync(T entity, bool saveChanges)
    {
        try
        {
            await databaseSet.AddAsync(entity);
            // With saveChanges false the entity stays pending in the context until a later save. A
            // save failure is wrapped twice, because SaveChangesAsync wraps it first.
            if (saveChanges)
                await SaveChangesAsync();
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public async Task AddAsync(List<T> entities, bool saveChanges)    {        try        {            foreach (var entity in entities)                await databaseSet.AddAsync(entity);            if (saveChanges)                await SaveChangesAsync();        }        catch (Exception e) { throw new RepositoryException(e); }    }

    /// <inheritdoc />
    public async Task AddAsyncWithoutIdentity(T entity)
    {
        try
        {
            await databaseSet.AddAsync(entity);
            // Adding and saving happen in one call through the context extension, with no option
            // to defer the save.
            await _dbContext.SaveChangesWithIdentityInsertAsync<T>();
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public async Task AddAsyncWithoutIdentity(List<T> entities)
    {
        try
        {
            foreach (var entity in entities)
                await databaseSet.AddAsync(entity);
            await _dbContext.SaveChangesWithIdentityInsertAsync<T>();
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public virtual async Task<bool> AnyAsync(Expression<Func<T, bool>> predicate = null)
    {
        try
        {
            // A null predicate asks only whether the set has any row.
            return predicate == null ? await databaseSet.AnyAsync() : await databaseSet.AnyAsync(predicate);
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public virtual async Task<T> FirstOrDefaultAsync(Expression<Func<T, bool>> predicate = null)
    {
        try
        {
            // Without a predicate, the row returned depends on the database's order, because no
            // ordering is applied.
            return predicate == null ? await databaseSet.FirstOrDefaultAsync() : await databaseSet.FirstOrDefaultAsync(predicate);
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public virtual async Task<bool> UpdateAsync(T entity)
    {
        try
        {
            // Setting Modified attaches an untracked entity and flags every property, so all
            // columns are written. The result is true only when at least one row was affected.
            _dbContext.Entry(entity).State = EntityState.Modified;
            return await _dbContext.SaveChangesAsync() > 0;
        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public virtual async Task DeleteAsync(T entity)
    {
        try
        {
            // Remove attaches an untracked entity and marks it Deleted, so the SaveChangesAsync
            // below issues the delete.
            _dbContext.Remove(entity);
            await _dbContext.SaveChangesAsync();
        }        catch (Exception e) { throw new RepositoryException(e); }    }

    /// <inheritdoc />
    public async Task<List<T>> CallProcedure(string proc, params object[] p)
    {
        // The values in p are passed as SQL parameters, and the result columns must map to T.
        try         {            return await databaseSet.FromSqlRaw(proc, p).ToListAsync();        }
        catch (Exception e) { throw new RepositoryException(e); }
    }

    /// <inheritdoc />
    public async Task<T> CloneDeepAsync(T src)
    {
        // Only scalar property values, keys included, are copied. Activator needs a public
        // parameterless constructor on T.
        var values = _dbContext.Entry(src).CurrentValues.Clone();
        T newSrc = (T)Activator.CreateInstance(typeof(T));
        _dbContext.Entry(newSrc).CurrentValues.SetValues(values);
        return newSrc;
    }

    /// <inheritdoc />
    public async Task<T> CloneAsync(T src)
    {
        // ToObject builds a new, untracked instance from the cloned scalar values. Navigation
        // properties are not copied.
        return (T)_dbContext.Entry(src).CurrentValues.Clone().ToObject();
    }

    /// <inheritdoc />
    public IQueryable<T> ExecuteSql(string expression)
    {
        // The query is not run here, so callers can compose further LINQ on it before running it.
        return databaseSet.FromSqlRaw(expression);
    }
}
