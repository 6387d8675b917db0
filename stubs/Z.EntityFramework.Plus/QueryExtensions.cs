// Stands in for Z.EntityFramework.Plus (UpdateFromQueryAsync, DeleteFromQueryAsync): the
// statements are run by EF Core's ExecuteUpdateAsync / ExecuteDeleteAsync. The methods sit in
// Microsoft.EntityFrameworkCore, where the callers find them.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Query;

namespace Microsoft.EntityFrameworkCore;

public static class QueryExtensions
{
    /// <summary>Deletes the rows the query selects, without loading them.</summary>
    public static Task<int> DeleteFromQueryAsync<T>(this IQueryable<T> query, CancellationToken cancellationToken = default)
        => query.ExecuteDeleteAsync(cancellationToken);

    /// <summary>
    /// Updates the rows the query selects with the members set in <paramref name="updateFactory"/>
    /// (<c>o => new T { A = ..., B = ... }</c>), without loading them.
    /// </summary>
    public static Task<int> UpdateFromQueryAsync<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory, CancellationToken cancellationToken = default)
    {
        var setters = Expression.Parameter(typeof(SetPropertyCalls<T>), "setters");
        var setProperty = typeof(SetPropertyCalls<T>).GetMethods()
            .Single(m => m.Name == "SetProperty" && m.GetParameters()[1].ParameterType.IsGenericType);

        Expression body = setters;
        foreach (MemberAssignment binding in ((MemberInitExpression)updateFactory.Body).Bindings)
        {
            var type = binding.Expression.Type;
            var func = typeof(Func<,>).MakeGenericType(typeof(T), type);
            var property = Expression.Lambda(func, Expression.MakeMemberAccess(updateFactory.Parameters[0], binding.Member), updateFactory.Parameters);
            var value = Expression.Lambda(func, binding.Expression, updateFactory.Parameters);
            body = Expression.Call(body, setProperty.MakeGenericMethod(type), property, value);
        }

        return query.ExecuteUpdateAsync(Expression.Lambda<Func<SetPropertyCalls<T>, SetPropertyCalls<T>>>(body, setters), cancellationToken);
    }
}
