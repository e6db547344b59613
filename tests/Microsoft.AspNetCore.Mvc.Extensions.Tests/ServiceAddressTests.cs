/*
 * Checks that /ServiceAddress answers a success result listing each controller action's URL. The
 * URLs are grouped under the controller name and keyed by HTTP method and action name, with route
 * parameters written as ${data.id} placeholders.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

public class ServiceAddressTests
{
    [Theory]
    [InlineData("Production")]
    [InlineData("Development")]
    public async Task ListsEachActionAddress(string environment)
    {
        var client = await TestApp.StartAsync(b => b.Services.AddControllers(), app => { app.MapControllers(); app.MapServiceAddress(); }, environment);

        var json = JsonDocument.Parse(await client.GetStringAsync("/ServiceAddress")).RootElement;

        Assert.Equal(200, json.GetProperty("code").GetInt32());
        Assert.Equal("success", json.GetProperty("msg").GetString());
        var data = json.GetProperty("data");
        var items = data.GetProperty("url").GetProperty("Items");
        // Get has two routes, yet only the first route's URL is expected under GET_Get.
        Assert.Equal("http://api.test/api/items/${data.id}", items.GetProperty("GET_Get").GetString());
        Assert.Equal("http://api.test/api/items/fail", items.GetProperty("POST_Fail").GetString());
        // Raw route templates such as {id:int} appear under items only in Development.
        Assert.Equal(environment == "Development", data.TryGetProperty("items", out var routes));
        if (environment == "Development")
            Assert.Equal("http://api.test/api/items/{id:int}", routes.GetProperty("Items").GetProperty("GET_Get").GetString());
    }
}
