namespace System;

/// <summary>
/// Writes error entries to logs/yyyy-MM-dd.log under AppContext.BaseDirectory.
/// </summary>
public static class LogHelper
{
    private static readonly object Sync = new();

    /// <summary>
    /// Appends one entry: a timestamp line, then the given lines.
    /// </summary>
    /// <param name="lines"></param>
    public static void Error(string[] lines)
    {
        var now = DateTime.Now;
        var folder = Path.Combine(AppContext.BaseDirectory, "logs");
        var entry = string.Join(Environment.NewLine, lines.Prepend(now.ToString("yyyy-MM-dd HH:mm:ss.fff"))) + Environment.NewLine + Environment.NewLine;
        lock (Sync)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, now.ToString("yyyy-MM-dd") + ".log"), entry);
        }
    }
}
