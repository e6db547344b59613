namespace System.Extensions.Models;

/// <summary>
/// The standard answer: a code, a message and the data.
/// </summary>
public class ResultData<T>
{
    /// <summary>
    /// The code, 200 for success.
    /// </summary>
    public int Code { get; set; }

    /// <summary>
    /// The message.
    /// </summary>
    public string Msg { get; set; } = string.Empty;

    /// <summary>
    /// The data.
    /// </summary>
    public T? Data { get; set; }

    /// <summary>
    /// A success answer holding the data.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static ResultData<T> Success(T data) => new() { Code = 200, Msg = "success", Data = data };
}
