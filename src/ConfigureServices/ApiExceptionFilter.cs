/*
 * Handles exceptions thrown in MVC actions by logging the request and the exception, then
 * answering with the fixed ErrorResult as 200 OK and marking the exception handled. For requests
 * other than GET, it rewinds the body and reads it as UTF-8 so the payload appears in the log.
 * WriteLog and ErrorResult are internal and shared with AppExceptionHandlerMiddleware.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.ApiExceptionFilter
/// </summary>
public class ApiExceptionFilter : IAsyncExceptionFilter
{
    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.ApiExceptionFilter.ErrorResult
    /// </summary>
    internal static readonly object ErrorResult = new { code = 500, msg = "" };

    /// <summary>
    /// 异常重写
    /// </summary>
    public async Task OnExceptionAsync(ExceptionContext context)
    {
        if (context.HttpContext.Request.Method.ToLower().Equals("get"))
        {
            WriteLog(context.HttpContext, context.Exception);
        }
        else
        {
            // Model binding has usually already read the body, so without rewinding the reader
            // would start at the end and log empty text.
            context.HttpContext.Request.Body.Seek(0, SeekOrigin.Begin);
            using (StreamReader reader = new StreamReader(context.HttpContext.Request.Body, System.Text.Encoding.UTF8))
            {
                var text = await reader.ReadToEndAsync();
                WriteLog(context.HttpContext, context.Exception, text);
            }
        }
        context.Result = new OkObjectResult(ErrorResult);
        context.ExceptionHandled = true;
        await Task.CompletedTask;
    }

    /// <summary>
    /// WriteLog
    /// </summary>
    /// <param name="context"></param>
    /// <param name="ex"></param>
    /// <param name="txt"></param>
    /// <returns></returns>
    internal static void WriteLog(HttpContext context, Exception ex, string? txt = null)
    {
        var lines = new[]
        {
            "异常地址：" + context.Request.Path.Value,
            "异常路由：" + context.Request.RouteValues.ToDictionary(k=>k.Key, v=>v.Value).ToJson(null, "{}"),
            "请求方式：" + context.Request.Method,
            "请求参数 Request.QueryString：" + context.Request.QueryString.Value,
            "请求参数 Request.Body：" + txt,
            "异常信息：" + ex.Message,
            "触发异常 IP：" + SystemExtensions.Joins(UtilsBasis.GetIPv4, "; "),
            "异常位置：" + Environment.NewLine + ex.StackTrace
        };

        // Each line gets a 1-based prefix, so the path line is logged as "1." plus its text and
        // the stack trace line as "8.". The stack trace starts on a new line because of the
        // embedded NewLine.
        LogHelper.Error(lines.Select((x, i) => $"{i + 1}.{x}").ToArray());
    }
}
