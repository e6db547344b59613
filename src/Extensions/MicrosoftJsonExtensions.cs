using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace System;

/// <summary>
/// The library's System.Text.Json settings.
/// </summary>
public static class MicrosoftJsonExtensions
{
    /// <summary>
    /// Text such as 中文 unescaped, names in snake_case, dates as yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public static readonly JsonSerializerOptions Settings = new()
    {
        Encoder = JavaScriptEncoder.Create(UnicodeRanges.All),
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        Converters = { new DateTimeJsonConverter() }
    };
}
