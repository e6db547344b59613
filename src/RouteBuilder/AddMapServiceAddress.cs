/*
 * Maps GET /ServiceAddress, which lists every routed controller action. Each action is wrapped in
 * ControllerActionEntity and grouped by controller name. Within a group, entries are sorted by
 * Item (method plus "_" plus action) and each Item is kept once. Two maps of controller to Item to
 * URL are built. "Url" holds templated, lowercased addresses. "Items" holds the domain plus the
 * lowercased raw route, and appears only in Development.
 */
using System.Collections;
using System.Extensions.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;

namespace Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder;



/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder.AddMapServiceAddress
/// </summary>
public static class AddMapServiceAddress
{
    /// <summary>
    /// app.MapGet
    /// </summary>
    /// <param name="app"></param>
    public static void MapServiceAddress(this WebApplication app)
    {
        app.MapGet("/ServiceAddress", (IEnumerable<EndpointDataSource> endpointSources) =>
        {
            var actions = endpointSources.SelectMany(es => es.Endpoints).OfType<RouteEndpoint>().Select(x => new
            {
                route = x,
                controller = x.Metadata.OfType<ControllerActionDescriptor>().FirstOrDefault()
            }).Where(x => x.controller != null).Select(x => new ControllerActionEntity(x.route));
            // DistinctBy keeps the first entry per Item after sorting. This keeps the later
            // ToDictionary calls from throwing when one action is reached through several routes.
            var group = actions.GroupBy(x => x.ControllerName).ToDictionary(k => k.Key, v => v.OrderBy(o => o.Item).DistinctBy(o => o.Item).ToArray());
            var items = group.ToDictionary(k => k.Key, v => v.Value.ToDictionary(a => a.Item, b =>
            {
                string val = AppSettings.GetValue("domain") + b.Route;
                if (val.IndexOf('?') > -1)
                {
                    val = val.Replace("?", string.Empty);
                }
                var segments = val.Split('/');
                segments.Select((x, i) => (i, x)).Where(x => x.x.StartsWith('{')).ForEach(item =>
                {
                    // Only the text before any ':' is kept. For example, "/api/User/{id:int?}"
                    // loses its '?', then "{id:int}" becomes "${data.id}", and the final ToLower
                    // also lowercases names, so "{userId}" ends up as "${data.userid}".
                    var field = item.x.Split(new[] { '{', '}', ':' }, StringSplitOptions.RemoveEmptyEntries).First();
                    segments[item.i] = "${data." + field + "}";
                });
                val = segments.Joins('/');
                return val.ToLower();
            }));

            var rawRoutes = group.ToDictionary(k => k.Key, v => v.Value.ToDictionary(a => a.Item, b => AppSettings.GetValue("domain").Append(b.Route.ToLower())));

            if (!app.Environment.IsDevelopment())
                return ResultData<object>.Success(new { Url = items });

            return ResultData<object>.Success(new { Url = items, Items = rawRoutes });
        });
    }
}

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder.ControllerActionEntity
/// </summary>
internal record ControllerActionEntity
{
    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.RouteBuilder.ControllerActionEntity ctor
    /// </summary>
    /// <param name="route"></param>
    public ControllerActionEntity(RouteEndpoint route)
    {
        var descriptor = route.Metadata.OfType<ControllerActionDescriptor>().First();
        ControllerName = descriptor.ControllerName;
        ActionName = descriptor.ActionName;
        // Only the first listed HTTP method is used. Without method metadata Method is null, so
        // Item starts with "_", as in "_Index".
        Method = route.Metadata.OfType<HttpMethodMetadata>().FirstOrDefault()?.HttpMethods.First();
        // The leading slash is normalised to exactly one; a null RawText yields just "/".
        Route = "/" + route.RoutePattern.RawText?.TrimStart('/');
        Item = Method + "_" + ActionName;
        Descriptor = descriptor;
    }

    public string ControllerName { get; init; }
    public string ActionName { get; init; }
    public string Method { get; init; }
    public string Route { get; init; }
    public string Item { get; init; }
    public ControllerActionDescriptor Descriptor { get; init; }
}
