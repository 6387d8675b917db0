// Stands in for Torsavex.Redis.RedisCache: a named cache whose keys are kept as "<name>:<key>" in
// Redis, through StackExchange.Redis.
using System.Text.Json;
using StackExchange.Redis;

namespace Torsavex.Redis
{
    public class RedisCache
    {
        private readonly string name;
        private readonly TimeSpan? expiry;

        public RedisCache(string name, TimeSpan? expiry = null)
        {
            this.name = name;
            this.expiry = expiry;
        }

        private static IDatabase Database => RedisProvider.Connection.GetDatabase();

        private RedisKey Key(string key) => $"{name}:{key}";

        public async Task<string> GetAsync(string key) => await Database.StringGetAsync(Key(key));

        public async Task SetAsync(string key, string value, TimeSpan? expiry = null) =>
            await Database.StringSetAsync(Key(key), value, expiry ?? this.expiry);

        public async Task DeleteAsync(string key) => await Database.KeyDeleteAsync(Key(key));

        public async Task<string> GetDeleteAsync(string key) => await Database.StringGetDeleteAsync(Key(key));

        /// <summary>
        /// Returns the cached value, or runs create, stores its result and returns it; with
        /// refresh true the value is created and stored anew even when it is cached. A number,
        /// date or text is kept as plain text, as SetAsync stores it, and read back with Convert;
        /// any other value is kept as JSON.
        /// </summary>
        public async Task<T> GetIfNotCreateAsync<T>(string key, Func<Task<T>> create, bool refresh = false)
        {
            var plain = typeof(IConvertible).IsAssignableFrom(typeof(T));
            var cached = refresh ? null : await GetAsync(key);
            if (cached != null) return plain ? (T)Convert.ChangeType(cached, typeof(T)) : JsonSerializer.Deserialize<T>(cached);

            var value = await create();
            await SetAsync(key, plain ? Convert.ToString(value) : JsonSerializer.Serialize(value));
            return value;
        }

        /// <summary>
        /// The keys of this cache, without the cache name.
        /// </summary>
        public Task<IEnumerable<string>> GetAllKeysAsync() =>
            Task.FromResult<IEnumerable<string>>(Keys().Select(k => k.ToString().Substring(name.Length + 1)).ToList());

        /// <summary>
        /// Removes every key of this cache.
        /// </summary>
        public async Task FlushAllAsync()
        {
            var keys = Keys().ToArray();
            if (keys.Length > 0) await Database.KeyDeleteAsync(keys);
        }

        private IEnumerable<RedisKey> Keys() =>
            RedisProvider.Connection.GetServers().SelectMany(s => s.Keys(Database.Database, $"{name}:*"));
    }
}
