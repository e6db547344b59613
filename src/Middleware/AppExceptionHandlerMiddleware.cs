/*
 * Wraps the rest of the pipeline and catches anything thrown further down. It logs through
 * ApiExceptionFilter.WriteLog without a request body, then writes ErrorResult as JSON. The status
 * code is never changed, so it stays whatever it was when the exception was thrown.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Microsoft.AspNetCore.Mvc.Extensions.Middleware;

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.Middleware.AppExceptionHandlerMiddleware
/// </summary>
public class AppExceptionHandlerMiddleware
{
    private readonly RequestDelegate _next;

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.Middleware.AppExceptionHandlerMiddleware ctor
    /// </summary>
    /// <param name="next"></param>
    public AppExceptionHandlerMiddleware(RequestDelegate next) => _next = next;

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.Middleware.AppExceptionHandlerMiddleware Invoke
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public async Task Invoke(HttpContext context)
    {
        try
        {
            await _next.Invoke(context);
        }
        catch (Exception ex)
        {
            await HandleExceptionAsync(context, ex);
        }
    }

    private static Task HandleExceptionAsync(HttpContext context, Exception ex)
    {
        ConfigureServices.ApiExceptionFilter.WriteLog(context, ex);
        // Once headers are sent, content type and body can no longer be replaced. The exception is
        // rethrown with its original stack trace, after it has already been logged.
        if (context.Response.HasStarted) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(ex);
        context.Response.ContentType = "application/json";
        return context.Response.WriteAsync(ConfigureServices.ApiExceptionFilter.ErrorResult.ToJson(null, "{}"));
    }
}
