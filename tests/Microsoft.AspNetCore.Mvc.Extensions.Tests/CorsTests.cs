/*
 * Checks the CORS extension by sending preflight requests to in-memory apps. A named policy echoes
 * only the allowed origin and its headers, while the default policy answers any origin with a
 * wildcard.
 */
using Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

public class CorsTests
{
    private static async Task<string?> PreflightAsync(HttpClient client, string origin, string header = "Access-Control-Allow-Origin")
    {
        var request = new HttpRequestMessage(HttpMethod.Options, "/");
        request.Headers.Add("Origin", origin);
        request.Headers.Add("Access-Control-Request-Method", "POST");
        request.Headers.Add("Access-Control-Request-Headers", "x-custom");
        var response = await client.SendAsync(request);
        // Returns null when the header is absent, which is how a refused origin shows; Single
        // fails the test if the header repeats.
        return response.Headers.TryGetValues(header, out var values) ? values.Single() : null;
    }

    [Fact]
    public async Task NamedPolicyFromAppSettingsAllowsOnlyListedOrigins()
    {
        var client = await TestApp.StartAsync(b => b.Services.AddCorsExt("p"), app => { app.UseCors("p"); app.MapPost("/", () => "ok"); });

        Assert.Equal("http://allowed.test", await PreflightAsync(client, "http://allowed.test"));
        // The allowed headers come back as one comma-joined value, not just the requested
        // x-custom.
        Assert.Equal("Content-Type,X-Custom", await PreflightAsync(client, "http://allowed.test", "Access-Control-Allow-Headers"));
        Assert.Null(await PreflightAsync(client, "http://other.test"));
    }

    [Fact]
    public async Task DefaultPolicyAllowsAnyOrigin()
    {
        var client = await TestApp.StartAsync(b => b.Services.AddCorsExt(), app => { app.UseCors(); app.MapPost("/", () => "ok"); });

        Assert.Equal("*", await PreflightAsync(client, "http://other.test"));
    }
}
