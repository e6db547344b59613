using Microsoft.AspNetCore.TestHost;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

/// <summary>
/// Starts in-memory web apps wired the way a web API author wires them, and reads their log.
/// </summary>
public static class TestApp
{
    /// <summary>
    /// Builds and starts an app on a test server; the test assembly's controllers are its own.
    /// </summary>
    public static async Task<HttpClient> StartAsync(Action<WebApplicationBuilder> services, Action<WebApplication> pipeline, string environment = "Production")
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { EnvironmentName = environment, ApplicationName = typeof(TestApp).Assembly.GetName().Name });
        builder.WebHost.UseTestServer();
        services(builder);
        var app = builder.Build();
        pipeline(app);
        await app.StartAsync();
        return app.GetTestClient();
    }

    /// <summary>
    /// The one entry of today's error log that holds the marker.
    /// </summary>
    public static string LogEntry(string marker)
    {
        var path = Path.Combine(AppContext.BaseDirectory, "logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        return File.ReadAllText(path).Split(Environment.NewLine + Environment.NewLine).Single(x => x.Contains(marker));
    }
}
