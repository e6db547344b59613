/*
 * Checks the JSON extensions by fetching a fixed item from a controller or a minimal endpoint and
 * comparing the text. Both serializers are expected to write snake_case names and a yyyy-MM-dd
 * HH:mm:ss date. They are also expected to leave out NickName, since it is null.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

public class JsonTests
{
    private const string SnakeCase = "{\"id\":7,\"name\":\"中文\",\"created_at\":\"2026-12-13 08:30:00\"}";

    private static async Task<string> GetItemAsync(Action<WebApplicationBuilder> services, bool minimalApi = false)
    {
        var client = await TestApp.StartAsync(services, app =>
        {
            if (minimalApi) app.MapGet("/item", () => new ItemsController().Get(7)); else app.MapControllers();
        });
        return await client.GetStringAsync(minimalApi ? "/item" : "/api/items/7");
    }

    [Fact]
    public async Task SystemTextJsonWritesSnakeCaseWithoutNulls()
    {
        Assert.Equal(SnakeCase, await GetItemAsync(b => b.Services.AddControllers().AddJsonOptionsExt()));
        Assert.Equal(SnakeCase, await GetItemAsync(b => b.AddJsonOptionsExt(), minimalApi: true));
        // With an extra converter passed, the test expects the ISO date instead of the custom
        // format.
        Assert.Contains("\"created_at\":\"2026-12-13T08:30:00\"", await GetItemAsync(b => b.Services.AddJsonOptionsExt(new JsonStringEnumConverter())));
    }

    [Fact]
    public async Task NewtonsoftWritesSnakeCaseOrDeclaredNamesWithoutNulls()
    {
        Assert.Equal(SnakeCase, await GetItemAsync(b => b.Services.AddControllers().AddNewtonsoftJsonExt()));
        // Passing false keeps declared names such as CreatedAt, while the date format and the
        // dropping of nulls stay.
        Assert.Equal("{\"Id\":7,\"Name\":\"中文\",\"CreatedAt\":\"2026-12-13 08:30:00\"}", await GetItemAsync(b => b.Services.AddNewtonsoftJsonExt(false)));
    }
}
