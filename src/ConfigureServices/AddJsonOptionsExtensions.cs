/*
 * Configures System.Text.Json in two places: the MVC controller formatters, through the
 * IMvcBuilder and IServiceCollection overloads, and the minimal-API JsonOptions, through the
 * WebApplicationBuilder overload. Both lambdas copy the encoder and naming policy from
 * MicrosoftJsonExtensions.Settings. They then rebuild the converter list and make null properties
 * be left out when writing. The IServiceCollection overload first calls AddControllers and then
 * delegates. The lambdas run when the options are first resolved, not at registration, so Settings
 * is read at that later point.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddJsonOptionsExtensions
/// </summary>
public static class AddJsonOptionsExtensions
{
    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddJsonOptionsExt
    /// await builder.Services.AddControllers().AddJsonOptionsExt();
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="converters"></param>
    /// <returns></returns>
    public static IMvcBuilder AddJsonOptionsExt(this IMvcBuilder builder, params JsonConverter[] converters)
    {
        return builder.AddJsonOptions(option =>
        {
            option.JsonSerializerOptions.Encoder = MicrosoftJsonExtensions.Settings.Encoder;
            option.JsonSerializerOptions.PropertyNamingPolicy = MicrosoftJsonExtensions.Settings.PropertyNamingPolicy;

            // Clearing first means the list holds only the chosen converters, whatever it
            // contained before this lambda ran.
            option.JsonSerializerOptions.Converters.Clear();
            // Calling with no arguments gives a zero-length params array, and passing null
            // explicitly gives null. Both fall back to the shared Settings converters; one or more
            // converters replace them entirely rather than adding to them.
            var sources = converters is null || converters.Length.Equals(0) ? MicrosoftJsonExtensions.Settings.Converters : converters;
            foreach (var converter in sources)
            {
                option.JsonSerializerOptions.Converters.Add(converter);
            }
            option.JsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        });
    }

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddJsonOptionsExt
    /// </summary>
    /// <param name="services"></param>
    /// <param name="converters"></param>
    /// <returns></returns>
    public static IMvcBuilder AddJsonOptionsExt(this IServiceCollection services, params JsonConverter[] converters)
    {
        return services.AddControllers().AddJsonOptionsExt(converters);
    }

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddJsonOptionsExt
    /// </summary>
    /// <param name="builder"></param>
    /// <param name="converters"></param>
    /// <returns></returns>
    public static IServiceCollection AddJsonOptionsExt(this WebApplicationBuilder builder, params JsonConverter[] converters)
    {
        // Http.Json.JsonOptions is separate from the MVC options above, so this affects
        // minimal-API endpoints but not controller output. It returns the service collection, not
        // an IMvcBuilder.
        return builder.Services.Configure<Microsoft.AspNetCore.Http.Json.JsonOptions>(option =>
        {
            option.SerializerOptions.Encoder = MicrosoftJsonExtensions.Settings.Encoder;
            option.SerializerOptions.PropertyNamingPolicy = MicrosoftJsonExtensions.Settings.PropertyNamingPolicy;

            option.SerializerOptions.Converters.Clear();
            var sources = converters is null || converters.Length.Equals(0) ? MicrosoftJsonExtensions.Settings.Converters : converters;
            foreach (var converter in sources)
            {
                option.SerializerOptions.Converters.Add(converter);
            }
            option.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        });
    }
}
