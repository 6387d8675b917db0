/*
 * Exception for external service failures. The address and username constructors build the message
 * from both values and keep them as properties. The message-only constructors leave BaseAddress
 * and Username null.
 */
namespace Torsavex.CES.API.Core.Domain.Exceptions
{
    public class ExternalServiceException : Exception
    {
        #region Constructors

        public ExternalServiceException(string baseAddress, string username) : base(FormatMessage(baseAddress, username))
        {
            BaseAddress = baseAddress;
            Username = username;
        }

        public ExternalServiceException(string baseAddress, string username, Exception exception) : base(
            FormatMessage(baseAddress, username), exception)
        {
            BaseAddress = baseAddress;
            Username = username;
        }

        public ExternalServiceException(string message, Exception exception) : base(message, exception)
        {
        }

        public ExternalServiceException(string message) : base(message)
        {
        }

        #endregion

        #region Properties

        public string BaseAddress { get; }

        public string Username { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Static because it runs inside the base constructor call, before instance members exist.
        /// For example, ("svc", "ana") gives "Address: svc; Username: ana".
        /// </summary>
        private static string FormatMessage(string baseAddress, string username)
        {
            return $"Address: {baseAddress}; Username: {username}";
        }

        #endregion
    }
}
