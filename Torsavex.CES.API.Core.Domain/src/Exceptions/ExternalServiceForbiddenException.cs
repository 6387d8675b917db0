/*
 * Exception for forbidden replies from an external service, with the same message format and
 * properties as ExternalServiceException. It derives directly from Exception, though, so a catch
 * for ExternalServiceException won't catch it.
 */
namespace Torsavex.CES.API.Core.Domain.Exceptions
{
    public class ExternalServiceForbiddenException : Exception
    {
        public ExternalServiceForbiddenException(string baseAddress, string username) : base(
            FormatMessage(baseAddress, username))
        {
            BaseAddress = baseAddress;
            Username = username;
        }

        public ExternalServiceForbiddenException(string baseAddress, string username, Exception exception) : base(
            FormatMessage(baseAddress, username), exception)
        {
            BaseAddress = baseAddress;
            Username = username;
        }

        public ExternalServiceForbiddenException(string message, Exception exception) : base(message, exception)
        {
        }

        public ExternalServiceForbiddenException(string message) : base(message)
        {
        }

        public string BaseAddress { get; }

        public string Username { get; }

        /// <summary>
        /// This is a copy of ExternalServiceException's formatter, so both messages read alike only
        /// while the two stay the same.
        /// </summary>
        private static string FormatMessage(string baseAddress, string username)
        {
            return $"Address: {baseAddress}; Username: {username}";
        }
    }
}
