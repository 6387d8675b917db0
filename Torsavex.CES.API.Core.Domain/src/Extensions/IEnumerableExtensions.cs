namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Determines whether this instance has any of the specified values.
        /// </summary>
        /// <typeparam name="T">Any type that supports Equals</typeparam>
        /// <param name="this">This instance.</param>
        /// <param name="anotherList">A second list of items to compare against.</param>
        /// <param name="array">The values with which to compare the items in this instance.</param>
        /// <returns>
        /// 	<c>true</c> if this instance has any of the specified values; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsExt<T>(this IEnumerable<T> @this, IEnumerable<T> anotherList, params T[] array)
        {
            return @this.Any(t => anotherList.Concat(array).Contains(t));
        }

        /// <summary>
        /// Determines whether this instance has any of the specified values.
        /// </summary>
        /// <typeparam name="T">Any type that supports Equals</typeparam>
        /// <param name="this">This instance.</param>
        /// <param name="array">The values with which to compare the items in this instance.</param>
        /// <returns>
        /// 	<c>true</c> if this instance has any of the specified values; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsExt<T>(this IEnumerable<T> @this, params T[] array)
        {
            return @this.Any(t => array.Contains(t));
        }

        /// <summary>
        /// Copies the items of an array, such as the values of an enum, into a list of dynamic
        /// values.
        /// </summary>
        public static List<dynamic> ToListDynamic(this Array @this)
        {
            return @this.Cast<dynamic>().ToList();
        }
    }
}
