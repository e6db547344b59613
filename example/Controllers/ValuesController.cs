using Example.Models;
using Microsoft.AspNetCore.Mvc;

namespace Example.Controllers;

/// <summary>
/// An API controller that shows the JSON settings, the model validation and the exception filter.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class ValuesController : ControllerBase
{
    /// <summary>
    /// An object with a two-word property, a Chinese text and a null property.
    /// </summary>
    [HttpGet("{id:int}")]
    public object Get(int id) => new { Id = id, CreatedAt = DateTime.Now, Text = "中文", Remark = (string?)null };

    /// <summary>
    /// Answers the model back.
    /// </summary>
    [HttpPost]
    public ValueModel Post(ValueModel model) => model;

    /// <summary>
    /// Throws, with the name in the message.
    /// </summary>
    [HttpPost("fail")]
    public ValueModel Fail(ValueModel model) => throw new InvalidOperationException("Failed for " + model.Name);
}
