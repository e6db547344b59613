/*
 * Registers an MVC exception filter for controllers and adds middleware that makes the bodies of
 * non-GET requests readable again after an exception. AddExceptionExt puts ApiExceptionFilter into
 * the controller filters. UseExceptionExt only turns on body buffering. UseAddExceptionExt also
 * buffers, but additionally catches exceptions from later middleware, logs them through
 * ApiExceptionFilter.WriteLog with the request body, and writes ApiExceptionFilter.ErrorResult as
 * JSON. Either Use method sees only the middleware added after it.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices
{
    public static class AddExceptionExtensions
    {
        public static IServiceCollection AddExceptionExt(this IServiceCollection services)
        {
            services.AddControllers(options =>
            {
                options.Filters.Add<ApiExceptionFilter>();
            });
            return services;
        }


        public static IApplicationBuilder UseExceptionExt(this IApplicationBuilder builder)
        {
            return builder.Use(next =>
            {
                return context =>
                {
                    // The method is lower-cased before comparing, so "GET" and "get" both skip
                    // buffering, while every other method, HEAD included, gets a seekable body.
                    if (!context.Request.Method.ToLower().Equals("get"))
                    {
                        context.Request.EnableBuffering();
                    }
                    return next(context);

                };
            });
        }

        public static void UseAddExceptionExt(this IApplicationBuilder builder)
        {
            builder.Use(next => async context =>
            {
                try
                {
                    if (!context.Request.Method.ToLower().Equals("get"))
                    {
                        context.Request.EnableBuffering();
                    }

                    await next(context);
                }
                catch (Exception ex)
                {
                    if (context.Request.Method.ToLower().Equals("get"))
                    {
                        // GET requests are logged with a null body, because no buffering was set
                        // up for them.
                        ApiExceptionFilter.WriteLog(context, ex, null);
                    }
                    else
                    {
                        // The handler may already have read the body to its end, so it is rewound
                        // first; this seek works only because buffering was enabled before next
                        // ran.
                        context.Request.Body.Seek(0, SeekOrigin.Begin);
                        using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                        {
                            var logBody = await reader.ReadToEndAsync();
                            ApiExceptionFilter.WriteLog(context, ex, logBody);
                        }
                    }

                    // A response that has started takes no more headers, so the error goes on
                    // to the server; otherwise the client gets the standard JSON error result.
                    if (context.Response.HasStarted) throw;
                    context.Response.ContentType = "application/json";
                    await context.Response.WriteAsync(ApiExceptionFilter.ErrorResult.ToJson());
                }
            });
        }
    }
}
