/*
 * Error tied to an Elasticsearch endpoint: every constructor records the host, and the two without
 * a message build a default one saying the host could not be reached. An inner exception can be
 * attached to keep the underlying failure.
 */
namespace Torsavex.CES.API.ElasticSearch.Exceptions
{
    public class ElasticSearchException : Exception
    {
        public ElasticSearchException(string host)
            : base(GetErrorMessage(host))
        {
            Host = host;
        }

        public ElasticSearchException(string host, string message)
            : base(message)
        {
            Host = host;
        }

        public ElasticSearchException(string host, string message, Exception exception)
            : base(message, exception)
        {
            Host = host;
        }

        public ElasticSearchException(string host, Exception exception)
            : base(GetErrorMessage(host), exception)
        {
            Host = host;
        }

        public string Host { get; }

        static string GetErrorMessage(string host)
        {
            return "Unable to connect to ElasticSearch " + host + ".";
        }
    }
}
