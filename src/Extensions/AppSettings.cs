using Microsoft.Extensions.Configuration;

namespace System;

/// <summary>
/// Reads the application's appsettings.json, found in AppContext.BaseDirectory, once.
/// </summary>
public static class AppSettings
{
    private static readonly IConfiguration Configuration = new ConfigurationBuilder()
        .SetBasePath(AppContext.BaseDirectory)
        .AddJsonFile("appsettings.json", optional: true)
        .Build();

    /// <summary>
    /// The value at a top-level key; null when the key is missing or holds an array.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string? GetValue(string key) => Configuration[key];

    /// <summary>
    /// The items of the array at a top-level key; null when there is none.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string[]? GetValues(string key)
    {
        var values = Configuration.GetSection(key).GetChildren().Select(x => x.Value!).ToArray();
        return values.Length.Equals(0) ? null : values;
    }
}
