/*
 * Converts DateTime to and from JSON strings in one fixed format. It uses the invariant culture,
 * so the text does not follow the server's locale.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System;

/// <summary>
/// Writes and reads a DateTime as yyyy-MM-dd HH:mm:ss.
/// </summary>
public class DateTimeJsonConverter : JsonConverter<DateTime>
{
    private const string Format = "yyyy-MM-dd HH:mm:ss";

    /// <inheritdoc />
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Any other layout, such as 2026-12-13T08:30:00, makes ParseExact throw.
        return DateTime.ParseExact(reader.GetString()!, Format, CultureInfo.InvariantCulture);
    }

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        // Milliseconds are dropped.
        writer.WriteStringValue(value.ToString(Format, CultureInfo.InvariantCulture));
    }
}
