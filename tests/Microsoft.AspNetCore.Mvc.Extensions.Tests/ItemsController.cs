/*
 * Gives the tests fixed endpoints: GET returns a known item under two routes, POST echoes its
 * body, and both fail actions throw with the given name in the message.
 */
namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

/// <summary>
/// A controller as a web API author writes one.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class ItemsController : ControllerBase
{
    [HttpGet("{id:int}")]
    [HttpGet("by-id/{id:int}")]
    public Item Get(int id) => new() { Id = id, Name = "中文", CreatedAt = new DateTime(2026, 12, 13, 8, 30, 0) };

    [HttpPost]
    public Item Post(Item item) => item;

    [HttpPost("fail")]
    public Item Fail(Item item) => throw new InvalidOperationException("failed for " + item.Name);

    [HttpGet("fail")]
    public Item Fail(string name) => throw new InvalidOperationException("failed for " + name);
}
