using System.ComponentModel.DataAnnotations;

namespace Example.Models;

/// <summary>
/// The model that the values API takes.
/// </summary>
public class ValueModel
{
    /// <summary>
    /// The name, required.
    /// </summary>
    [Required]
    public string? Name { get; set; }
}
