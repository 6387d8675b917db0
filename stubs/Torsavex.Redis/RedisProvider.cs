// Stands in for Torsavex.Redis.RedisProvider: opens the one connection that every RedisCache uses,
// through StackExchange.Redis.
using StackExchange.Redis;

namespace Torsavex.Redis
{
    public class RedisProvider
    {
        private static Lazy<ConnectionMultiplexer> connection;

        public RedisProvider(string host)
        {
            connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(host));
        }

        internal static ConnectionMultiplexer Connection =>
            (connection ?? throw new InvalidOperationException("RedisProvider has not been created.")).Value;
    }
}
