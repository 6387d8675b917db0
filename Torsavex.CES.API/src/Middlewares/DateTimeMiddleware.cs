/*
 * Adds an X-DT header holding the server's local time, serialized to JSON with Newtonsoft, to each
 * response.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Middlewares
{
    public class DateTimeMiddleware
    {
        public const string X_DT = "X-DT";

        private readonly RequestDelegate _next;
        
        public DateTimeMiddleware(RequestDelegate next)
        {
            _next = next;
        }


        public async Task InvokeAsync(HttpContext context)
        {
            // This is set before calling next because headers cannot change once a later component
            // has started the response.
            context.Response.Headers.Add(X_DT, JsonConvert.SerializeObject(DateTime.Now));
            await _next(context);
        }
    }
}
