using System.Text.Json;

/// <summary>
/// Deep copy through a JSON round trip of every public field and property.
/// </summary>
public static class ELObjectCopier
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static T Clone<T>(T source)
	{
		return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(source, options), options);
	}
}
