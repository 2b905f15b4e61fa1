using System.Text.Json;
using System.Text.Json.Serialization;
using Shared.Data.Entities;

namespace Shared.QR
{
    /// <summary>
    /// Turns documents into one JSON string that can be split into QR-sized parts.
    /// </summary>
    public class DocumentQRService
    {
        // Characters of document JSON per QR code: small enough for a label printer and a handheld scanner to read.
        public const int MaxPartLength = 1000;

        /// <summary>
        /// Null members are left out to keep parts few. Cycles between related entities are cut
        /// instead of throwing.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            ReferenceHandler = ReferenceHandler.IgnoreCycles
        };

        public SerializedDocuments SerializeDocuments(IEnumerable<Document> documents)
        {
            return new SerializedDocuments(JsonSerializer.Serialize(documents, _options), MaxPartLength);
        }
    }
}
