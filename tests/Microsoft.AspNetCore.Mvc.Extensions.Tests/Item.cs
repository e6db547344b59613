using System.ComponentModel.DataAnnotations;

namespace Microsoft.AspNetCore.Mvc.Extensions.Tests;

/// <summary>
/// The model the tests' controller answers and takes.
/// </summary>
public class Item
{
    public int Id { get; set; }

    [Required]
    public string? Name { get; set; }

    public string? NickName { get; set; }

    public DateTime CreatedAt { get; set; }
}
