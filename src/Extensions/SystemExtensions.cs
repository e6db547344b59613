namespace System;

/// <summary>
/// Extensions on strings and sequences.
/// </summary>
public static class SystemExtensions
{
    /// <summary>
    /// True for null, an empty or a blank string.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsNull(this string? value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// True for null or an empty array.
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static bool IsNull(this string[]? values) => values is null || values.Length.Equals(0);

    /// <summary>
    /// Splits at the separator, trims each piece and drops the empty ones.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public static string[] Splits(this string value, char separator) => value.Split(separator, StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// Joins the items with the separator.
    /// </summary>
    /// <param name="values"></param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public static string Joins<T>(this IEnumerable<T> values, char separator) => string.Join(separator, values);

    /// <summary>
    /// Joins the items with the separator.
    /// </summary>
    /// <param name="values"></param>
    /// <param name="separator"></param>
    /// <returns></returns>
    public static string Joins(this IEnumerable<string> values, string separator) => string.Join(separator, values);

    /// <summary>
    /// The two strings joined; a null left side gives the right side.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="other"></param>
    /// <returns></returns>
    public static string Append(this string? value, string other) => value + other;

    /// <summary>
    /// Runs the action on each item.
    /// </summary>
    /// <param name="values"></param>
    /// <param name="action"></param>
    public static void ForEach<T>(this IEnumerable<T> values, Action<T> action)
    {
        foreach (var value in values)
        {
            action(value);
        }
    }
}
