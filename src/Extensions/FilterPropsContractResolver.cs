using Newtonsoft.Json.Serialization;

namespace System.JsonSerialization.Newtonsoft;

/// <summary>
/// A contract resolver that keeps the names as declared.
/// </summary>
public class FilterPropsContractResolver : DefaultContractResolver
{
}
