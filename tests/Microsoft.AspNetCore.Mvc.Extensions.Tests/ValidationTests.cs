/*
 * Checks that posting an item without the required Name gets the configured code and message, or
 * the defaults 1050 and a fixed text. The answer also carries the validation errors under error,
 * while a valid item passes through unchanged.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

public class ValidationTests
{
    [Theory]
    [InlineData(null, null, 1050, "请求参数不满足基本要求")]
    [InlineData(4000, "bad", 4000, "bad")]
    public async Task InvalidModelAnswersTheCodeMessageAndErrors(int? code, string? msg, int expectedCode, string expectedMsg)
    {
        var client = await TestApp.StartAsync(b =>
        {
            b.Services.AddControllers();
            // msg is non-null whenever code is given, as both InlineData rows show.
            if (code is null) b.Services.AddValidationModelExt(); else b.Services.AddValidationModelExt(code.Value, msg!);
        }, app => app.MapControllers());

        var answer = await client.PostAsJsonAsync("/api/items", new { });
        var json = JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement;

        Assert.Equal(expectedCode, json.GetProperty("code").GetInt32());
        Assert.Equal(expectedMsg, json.GetProperty("msg").GetString());
        Assert.Equal("The Name field is required.", json.GetProperty("error").EnumerateArray().Single().GetString());
        // A valid body reaches the action, which echoes it back.
        Assert.Equal("x", (await (await client.PostAsJsonAsync("/api/items", new { name = "x" })).Content.ReadFromJsonAsync<Item>())!.Name);
    }
}
