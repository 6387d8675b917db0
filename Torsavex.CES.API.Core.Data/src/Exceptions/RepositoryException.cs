/*
 * Exception for repository failures. The exception-only constructor passes a null message, so
 * Message shows the framework's default text while InnerException keeps the cause.
 */
using System;

namespace Torsavex.CES.API.Core.Data.Exceptions
{
    public class RepositoryException : Exception
    {
        public RepositoryException() : base()
        {
        }

        public RepositoryException(string message) : base(message)
        {
        }

        public RepositoryException(Exception exception) : base(null, exception)
        {
        }

        public RepositoryException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
