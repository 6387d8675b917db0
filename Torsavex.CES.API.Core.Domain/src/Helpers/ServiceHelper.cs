/*
 * Reads a property by name via reflection and casts it to U. A missing property, a null source or
 * a failed cast is logged through Log.OnError and yields default(U). A null or zero result can
 * therefore mean failure or a real value.
 */
using Torsavex.CES.API.Core.Logger;

namespace Torsavex.CES.API.Core.Domain.Helpers
{
    public static class ServiceHelper
    {
        #region Public Methods and Operators

        public static string GetText<T>(T src, string prop)
        {
            return GetValue<T, string>(src, prop);
        }

        public static U GetValue<T, U>(T src, string prop)
        {
            try
            {
                return (U)src.GetType().GetProperty(prop).GetValue(src, null);
            }
            catch (Exception ex)
            {
                Log.OnError(ex, $"Object: {src}; Property: {prop}");
            }

            return default(U);
        }

        #endregion
    }
}
