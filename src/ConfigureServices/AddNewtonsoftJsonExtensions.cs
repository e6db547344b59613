/*
 * Switches MVC controller formatting to Newtonsoft.Json and copies formatting, null-value handling
 * and both date settings from NewtonsoftJsonExtensions.Settings. The boolean picks the contract
 * resolver. With the default true it uses the shared Settings.ContractResolver; with false it
 * creates a FilterPropsContractResolver instead. The IServiceCollection overload calls
 * AddControllers and then delegates with the same flag.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddNewtonsoftJsonExtensions 
/// </summary>
public static class AddNewtonsoftJsonExtensions
{
    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddNewtonsoftJsonExt
    /// await builder.Services.AddControllers().AddNewtonsoftJsonExt();
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="isSnakeCaseNamingStrategy">是否启用蛇形命名</param>
    /// <returns></returns>
    public static IMvcBuilder AddNewtonsoftJsonExt(this IMvcBuilder builder, bool isSnakeCaseNamingStrategy = true)
    {
        return builder.AddNewtonsoftJson(option =>
        {
            option.SerializerSettings.Formatting = NewtonsoftJsonExtensions.Settings.Formatting;
            option.SerializerSettings.NullValueHandling = NewtonsoftJsonExtensions.Settings.NullValueHandling;
            option.SerializerSettings.DateFormatString = NewtonsoftJsonExtensions.Settings.DateFormatString;
            option.SerializerSettings.DateFormatHandling = NewtonsoftJsonExtensions.Settings.DateFormatHandling;
            // The condition is negated: false builds a new resolver instance each time the options
            // are configured, while true reuses the single resolver object held by Settings.
            option.SerializerSettings.ContractResolver = !isSnakeCaseNamingStrategy ? new System.JsonSerialization.Newtonsoft.FilterPropsContractResolver() : NewtonsoftJsonExtensions.Settings.ContractResolver;
        });
    }

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddNewtonsoftJsonExt
    /// </summary>
    /// <param name="services"></param>
    /// <param name="isSnakeCaseNamingStrategy">是否启用蛇形命名</param>
    /// <returns></returns>
    public static IMvcBuilder AddNewtonsoftJsonExt(this IServiceCollection services, bool isSnakeCaseNamingStrategy = true)
    {
        return services.AddControllers().AddNewtonsoftJsonExt(isSnakeCaseNamingStrategy);
    }
}
