/*
 * Builds each sort clause as an expression-tree call to Queryable.OrderBy or ThenBy, so a query
 * provider receives the sort as part of the query it translates.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Torsavex.CES.API.Core.Domain.Helpers
{
    /// <summary>
    /// Sorts a query by property names given as text, e.g. "Code" or "ServiceRelatedTypeId desc";
    /// several keys are separated by commas. Names are matched ignoring case.
    /// </summary>
    public static class OrderByHelper
    {
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> source, string sortBy)
        {
            // A null or blank sortBy returns the query unchanged.
            if (string.IsNullOrWhiteSpace(sortBy)) return source;

            var first = true;
            foreach (var clause in sortBy.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var parts = clause.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // An unknown name throws ArgumentException; words after the second are ignored.
                var property = typeof(T).GetProperty(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    ?? throw new ArgumentException($"{typeof(T).Name} has no property {parts[0]}.", nameof(sortBy));
                // Any second word but desc, e.g. asc, sorts ascending.
                var descending = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase);

                var parameter = Expression.Parameter(typeof(T), "x");
                var key = Expression.Lambda(Expression.Property(parameter, property), parameter);
                // "Code, Name desc" gives OrderBy(Code) then ThenByDescending(Name); a second
                // OrderBy would replace the first key instead.
                var method = (first ? "OrderBy" : "ThenBy") + (descending ? "Descending" : string.Empty);

                source = source.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method,
                    new[] { typeof(T), property.PropertyType }, source.Expression, Expression.Quote(key)));
                first = false;
            }

            return source;
        }
    }
}
