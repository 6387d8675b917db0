/*
 * Exception built from either a message or a wrapped exception. Wrapping passes a null message, so
 * Message falls back to the framework's default text.
 */
namespace Torsavex.CES.API.Core.Domain.Exceptions
{
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }

        public ServiceException(Exception exception) : base(null, exception)
        {
        }
    }
}
