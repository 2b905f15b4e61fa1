// Stand-in for package Serialize.Linq (which no registry serves): turns JSON nodes and constant values into text and back.
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Serialize.Linq.Serializers
{
	public class JsonSerializer
	{
		private readonly JsonSerializerOptions _options = new JsonSerializerOptions
		{
			ReferenceHandler = ReferenceHandler.IgnoreCycles
		};

		public string Serialize(JsonNode node)
		{
			return node.ToJsonString();
		}

		public JsonNode Deserialize(string text)
		{
			return JsonNode.Parse(text) ?? throw new JsonException("Empty expression text.");
		}

		public JsonNode? SerializeValue(object? value, Type type)
		{
			return value == null ? null : System.Text.Json.JsonSerializer.SerializeToNode(value, type, _options);
		}

		public object? DeserializeValue(JsonNode? node, Type type)
		{
			return node == null ? null : node.Deserialize(type, _options);
		}
	}
}
