/*
 * Holds the named Redis caches the API shares as static fields, plus a helper that reads a user's
 * profiles from the session cache. GetUserProfiles turns a cache miss into an error code instead
 * of throwing. FlushAllAsync acts only on the session cache.
 */
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.Redis;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Domain.Helpers
{
    public readonly struct CacheManager
    {
        public static readonly RedisCache UserSessions = new("user_sessions");
        public static readonly RedisCache Parameters = new("parameters");
        public static readonly RedisCache GraIdSessions = new("graid_sessions", TimeSpan.FromMinutes(5));
        public static readonly RedisCache Lists = new("lists", TimeSpan.FromHours(12));
        public static readonly RedisCache DuplicatesKeys = new("duplicate_keys", TimeSpan.FromMinutes(5));
        public static readonly RedisCache SignalRSessions = new("signalr_sessions");
        public static readonly RedisCache ImportStatus = new("import_status", TimeSpan.FromHours(24));

        public static async Task<(ErrorCodes, IEnumerable<ProfileModel>)> GetUserProfiles(string Key)
        {
            IEnumerable<ProfileModel> Profiles = null;

            // The key is used exactly as given, and the cached value is expected to be a JSON
            // array of ProfileModel.
            var cache_session = await UserSessions.GetAsync(Key);

            // Null and empty both count as no session, and the method returns (Error, null).
            if (string.IsNullOrEmpty(cache_session))
            {
                return (ErrorCodes.Error, Profiles);
            }

            // Malformed JSON throws JsonException here instead of mapping to an error code. A
            // stored "null" returns (Ok, null).
            Profiles = JsonSerializer.Deserialize<IEnumerable<ProfileModel>>(cache_session);

            return (ErrorCodes.Ok, Profiles);
        }

        /// <summary>
        /// Only UserSessions is flushed. Parameters, Lists and the other caches are not called
        /// here.
        /// </summary>
        public static async Task FlushAllAsync()
        {
            await UserSessions.FlushAllAsync();
        }
    }
}
