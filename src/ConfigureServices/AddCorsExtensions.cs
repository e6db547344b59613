/*
 * Registers ASP.NET Core CORS policies in four ways: a default policy that allows any origin,
 * header and method; a named policy whose lists come from app settings; a named policy from
 * explicit arrays; and a named policy built by the caller's delegate. The settings overload reads
 * each of the keys "origins", "headers" and "methods" either as one comma-separated value or as a
 * list. It then hands the three arrays to the explicit-array overload. That overload swaps any
 * array that IsNull flags for the wildcard array. Every overload goes through AddCors, so all
 * policies end up in the same CorsOptions.
 */
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddCorsExtensions
    /// </summary>
    public static class AddCorsExtensions
    {
        /// <summary>
        /// The single "*" entry is what CorsPolicy reads as "allow any" for origins, headers or
        /// methods, so a missing list is widened rather than left empty.
        /// </summary>
        private static readonly string[] All = { "*" };

        /// <summary>
        /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddCorsExt
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        public static IServiceCollection AddCorsExt(this IServiceCollection services)
        {
            return services.AddCors(options =>
            {
                options.AddDefaultPolicy(policy =>
                {
                    // This is the unnamed default policy, which applies wherever CORS middleware
                    // or attributes are used without a policy name.
                    policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod();
                });
            });
        }

        /// <summary>
        /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddCorsExt
        /// </summary>
        /// <param name="services"></param>
        /// <param name="policyName"></param>
        /// <returns></returns>
        public static IServiceCollection AddCorsExt(this IServiceCollection services, string policyName)
        {
            var origin = AppSettings.GetValue("origins");
            // The comma-separated single value wins; the list form under the same key is read only
            // when IsNull reports that value as missing.
            string[] origins = origin.IsNull() ? AppSettings.GetValues("origins") : origin.Splits(',');

            var header = AppSettings.GetValue("headers");
            string[] headers = header.IsNull() ? AppSettings.GetValues("headers") : header.Splits(',');

            var method = AppSettings.GetValue("methods");
            string[] methods = method.IsNull() ? AppSettings.GetValues("methods") : method.Splits(',');

            return services.AddCorsExt(policyName, origins, headers, methods);
        }

        /// <summary>
        /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddCorsExt
        /// </summary>
        /// <param name="services"></param>
        /// <param name="policyName"></param>
        /// <param name="origins"></param>
        /// <param name="headers"></param>
        /// <param name="methods"></param>
        /// <returns></returns>
        public static IServiceCollection AddCorsExt(this IServiceCollection services, string policyName, string[] origins, string[] headers, string[] methods)
        {
            // Each list is checked on its own, so configuring only origins still leaves headers
            // and methods fully open.
            origins = origins.IsNull() ? All : origins;
            headers = headers.IsNull() ? All : headers;
            methods = methods.IsNull() ? All : methods;

            return services.AddCors(options =>
            {
                options.AddPolicy(policyName, builder =>
                {
                    builder.WithOrigins(origins).WithHeaders(headers).WithMethods(methods);
                });
            });
        }

        /// <summary>
        /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddCorsExt
        /// </summary>
        /// <param name="services"></param>
        /// <param name="policyName"></param>
        /// <param name="configurePolicy"></param>
        /// <returns></returns>
        public static IServiceCollection AddCorsExt(this IServiceCollection services, string policyName, Action<CorsPolicyBuilder> configurePolicy)
        {
            return services.AddCors(options =>
            {
                // The caller's delegate runs as given, with no wildcard defaults added.
                options.AddPolicy(policyName, configurePolicy);
            });
        }
    }
