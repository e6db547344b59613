/*
 * Checks that unhandled exceptions become a 200 answer whose JSON body has code 500 and an empty
 * message, and that each failure is appended to today's log file. Controller failures go through
 * AddExceptionExt with UseExceptionExt, and pipeline failures go through UseAddExceptionExt or
 * AppExceptionHandlerMiddleware. A fresh GUID in each request lets its log entry be found by
 * marker.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;
using Microsoft.AspNetCore.Mvc.Extensions.Middleware;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

public class ExceptionTests
{
    /// <summary>
    /// The message stays empty even though the exception carries one, so the client never sees it.
    /// </summary>
    private const string Answer = "{\"code\":500,\"msg\":\"\"}";

    [Fact]
    public async Task ControllerExceptionAnswers500AndLogsTheRequest()
    {
        var client = await TestApp.StartAsync(b => b.Services.AddExceptionExt(), app => { app.UseExceptionExt(); app.MapControllers(); });
        var posted = Guid.NewGuid().ToString();
        var got = Guid.NewGuid().ToString();

        var response = await client.PostAsJsonAsync("/api/items/fail", new { name = posted });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(Answer, await response.Content.ReadAsStringAsync());
        var entry = TestApp.LogEntry("failed for " + posted);
        Assert.Contains("1.异常地址：/api/items/fail", entry);
        Assert.Contains("5.请求参数 Request.Body：{\"name\":\"" + posted + "\"}", entry);

        Assert.Equal(Answer, await client.GetStringAsync("/api/items/fail?name=" + got));
        // A GET has no body, so the entry's body line ends right after its label.
        Assert.Contains("5.请求参数 Request.Body：" + Environment.NewLine, TestApp.LogEntry("failed for " + got));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task PipelineExceptionAnswers500AndLogsEachRequest(bool useAddExceptionExt)
    {
        var client = await TestApp.StartAsync(_ => { }, app =>
        {
            if (useAddExceptionExt) app.UseAddExceptionExt(); else app.UseMiddleware<AppExceptionHandlerMiddleware>();
            app.MapPost("/boom", Item (Item item) => throw new InvalidOperationException("boom " + item.Name));
        });
        var names = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };

        // The two requests run concurrently, so their log entries must stay separate for Single to
        // find each.
        var responses = await Task.WhenAll(names.Select(name => client.PostAsJsonAsync("/boom", new { name })));

        foreach (var (response, name) in responses.Zip(names))
        {
            Assert.Equal(Answer, await response.Content.ReadAsStringAsync());
            var entry = TestApp.LogEntry("6.异常信息：boom " + name);
            Assert.Contains("1.异常地址：/boom", entry);
            // The body line with the posted JSON is expected only when UseAddExceptionExt is used.
            Assert.Equal(useAddExceptionExt, entry.Contains("5.请求参数 Request.Body：{\"name\":\"" + name + "\"}"));
        }
    }
}
