/*
 * Extension methods that register the exception and date-time middlewares; the order in which they
 * are called sets their order in the pipeline.
 */
using Microsoft.AspNetCore.Builder;

namespace Torsavex.CES.API.Middlewares;

public static class MiddlewaresExtensions
{
    public static IApplicationBuilder UseExceptionMiddleware(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<ExceptionMiddleware>();
    }

    public static IApplicationBuilder UseDateTimeMiddleware(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<DateTimeMiddleware>();
    }

}
