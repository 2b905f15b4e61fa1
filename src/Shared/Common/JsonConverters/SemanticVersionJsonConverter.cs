/*
 * Converts NuGet SemanticVersion to and from JSON strings. Reading maps a null or empty string to
 * null and otherwise parses, which throws on malformed text; writing emits the normalized string
 * form.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using NuGet.Versioning;

namespace Shared.Common.JsonConverters
{
	public class SemanticVersionJsonConverter : JsonConverter<SemanticVersion>
	{
		public override SemanticVersion? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			var text = reader.GetString();

			return string.IsNullOrEmpty(text) ? null : SemanticVersion.Parse(text);
		}

		public override void Write(Utf8JsonWriter writer, SemanticVersion value, JsonSerializerOptions options)
		{
			writer.WriteStringValue(value.ToNormalizedString());
		}
	}
}
