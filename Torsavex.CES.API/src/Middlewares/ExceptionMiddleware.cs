/*
 * Wraps the rest of the pipeline so that an unhandled exception is logged and turned into a JSON
 * GenericApiResponse instead of propagating. InvokeAsync catches the exception, logs it through
 * Log and hands off to HandleExceptionAsync. That method logs it again to LogEventViewer and picks
 * the HTTP status and error code from the exception type and message.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Exceptions;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Logger;
using Microsoft.AspNetCore.Http;
using CorrelationId.Abstractions;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Middlewares;

public class ExceptionMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ICorrelationContextAccessor correlationContextAccessor;    

    public ExceptionMiddleware(RequestDelegate next
        , ICorrelationContextAccessor correlationContextAccessor)
    {
        this.correlationContextAccessor = correlationContextAccessor;
        _next = next;
    }

    public async Task InvokeAsync(HttpContext httpContext)
    {
        try
        {
            await _next(httpContext);
        }
        catch (Exception e)
        {            
            Log.OnError(e);            
            await HandleExceptionAsync(httpContext, e);
            
        }
    }

    private async Task HandleExceptionAsync(HttpContext context, Exception exception)
    {
        LogEventViewer.OnError(exception);

        context.Response.ContentType = "application/json";
        context.Response.StatusCode = StatusCodes.Status500InternalServerError;

        string correlationId = string.Empty;
        ErrorCodes code = ErrorCodes.InternalServerError;

        if (correlationContextAccessor.CorrelationContext != null)
        {
            correlationId = correlationContextAccessor.CorrelationContext.CorrelationId;
        }

        // The status starts at 500. An ExternalServiceException maps to 400 and an
        // ExternalServiceForbiddenException maps to 403.
        string error = exception.Message;

        if (exception is ExternalServiceException ex)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            error = ex.Message;
        } 
        else if (exception is ExternalServiceForbiddenException exf)
        {
            context.Response.StatusCode = StatusCodes.Status403Forbidden;
            error = exception.Message;
        }

        // This check runs after the type mapping, so a message containing Unauthorized
        // (case-sensitive) overrides it. For example, an ExternalServiceException saying
        // "Unauthorized token" ends as 401 with code Unauthorized, not 400.
        if (error.Contains("Unauthorized"))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            code = ErrorCodes.Unauthorized;
        }

        // Any message mentioning InternalServerError is replaced by that bare word, so the rest of
        // its text is not returned to the client.
        if (error.Contains("InternalServerError"))
        {
            error = "InternalServerError";
        }

        await context.Response.WriteAsync(JsonSerializer.Serialize(new GenericApiResponse() { Code = code, Description = error }));
    }
}
