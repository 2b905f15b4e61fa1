/*
 * Lets System.Text.Json carry LINQ expression trees as one JSON string each. Write turns the
 * expression into text with Serialize.Linq's expression serializer and writes it as a string
 * value. Read takes that string and rebuilds the expression with the same serializer setup, so
 * both directions must keep the same inner serializer for the text to round-trip.
 */
using System;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using Serialize.Linq.Serializers;
using Serialize.Linq.Nodes;

namespace Shared.Common.JsonConverters
{
    public class ExpressionJsonConverter : JsonConverter<Expression>
    {
        public override Expression Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var serializedExpression = reader.GetString() ?? ""; // Obtém a string JSON da expressão

            return DeserializeExpression(serializedExpression);
        }

        public override void Write(Utf8JsonWriter writer, Expression value, JsonSerializerOptions options)
        {
            var serializedExpression = SerializeExpression(value);

            writer.WriteStringValue(serializedExpression); // Salva a string JSON
        }

        private string SerializeExpression(Expression expression)
        {
            // A new serializer is built on every call, so conversions share no state.
            var expressionSerializer = new ExpressionSerializer(new Serialize.Linq.Serializers.JsonSerializer());

			return expressionSerializer.SerializeText(expression); // Retorna a string JSON serializada
        }

        private Expression DeserializeExpression(string serializedExpression)
        {
            var expressionSerializer = new ExpressionSerializer(new Serialize.Linq.Serializers.JsonSerializer());

			return expressionSerializer.DeserializeText(serializedExpression);
        }
    }
}
