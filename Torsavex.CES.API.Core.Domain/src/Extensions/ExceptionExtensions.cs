/*
 * Flattens an exception chain into one string. Each inner message comes after a line break and the
 * prefix "InnerException: ", recursing to the innermost. A null exception gives an empty string.
 */
namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class ExceptionExtensions
    {
       public static string GetExceptionMessages(this Exception e, string msgs="")
        {
            if (e == null)
            {
                return string.Empty;
            }

            // A non-empty msgs argument replaces this exception's own message, and inner messages
            // are still appended.
            if (msgs == "")
            {
                msgs = e.Message;
            }

            if (e.InnerException != null)
            {
                msgs = msgs + "\r\nInnerException: " + e.InnerException.GetExceptionMessages();
            }

            return msgs;
        }

    }
}
