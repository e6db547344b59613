using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace System;

/// <summary>
/// The library's Newtonsoft.Json settings.
/// </summary>
public static class NewtonsoftJsonExtensions
{
    /// <summary>
    /// Compact, without nulls, dates as yyyy-MM-dd HH:mm:ss, names in snake_case.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new()
    {
        Formatting = Formatting.None,
        NullValueHandling = NullValueHandling.Ignore,
        DateFormatString = "yyyy-MM-dd HH:mm:ss",
        DateFormatHandling = DateFormatHandling.IsoDateFormat,
        ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
    };

    /// <summary>
    /// The value as JSON; defaultValue when the value is null.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settings">Settings when null</param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string? ToJson(this object? value, JsonSerializerSettings? settings = null, string? defaultValue = null)
    {
        return value is null ? defaultValue : JsonConvert.SerializeObject(value, settings ?? Settings);
    }
}
