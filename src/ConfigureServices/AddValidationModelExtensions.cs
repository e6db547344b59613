/*
 * Replaces the automatic invalid-model response of API controllers with a 200 OK body carrying
 * code, msg and the list of validation messages. The parameterless overload uses code 1050 and a
 * fixed message.
 */
using System.Extensions.Models;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices;

/// <summary>
/// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddValidationModelExtensions
/// </summary>
public static class AddValidationModelExtensions
{
    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddValidationModelExt
    /// </summary>
    /// <param name="services"></param>
    /// <returns></returns>
    public static IServiceCollection AddValidationModelExt(this IServiceCollection services)
    {
        return services.AddValidationModelExt(1050, "请求参数不满足基本要求");
    }

    /// <summary>
    /// Microsoft.AspNetCore.Mvc.Extensions.ConfigureServices.AddValidationModelExt
    /// </summary>
    /// <param name="services"></param>
    /// <param name="code"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static IServiceCollection AddValidationModelExt(this IServiceCollection services, int code, string msg)
    {
        return services.Configure<ApiBehaviorOptions>(options =>
        {
            options.InvalidModelStateResponseFactory = (action =>
            {
                // Flattens the errors of every model-state key into one sequence of messages in
                // key order. For example, one error on "name" and two on "age" give three strings
                // with no field names attached.
                var error = action.ModelState.Keys.SelectMany(key => action.ModelState[key].Errors).Select(x => x.ErrorMessage);
                return new OkObjectResult(new { code, msg, error });
            });
        });
    }
}
