/*
 * Holds a JSON string and cuts it into numbered QRCodePart chunks of at most MaxPartLength
 * characters.
 */
namespace Shared.QR
{
    public class SerializedDocuments
    {
        public string Json { get; }

        public int MaxPartLength { get; }

        public SerializedDocuments(string json, int maxPartLength)
        {
            Json = json;
            MaxPartLength = maxPartLength;
        }

        public IEnumerable<QRCodePart> GetParts()
        {
            // Ceiling division: 2500 characters at 1000 gives (2500+999)/1000 = 3 parts of 1000,
            // 1000 and 500; empty JSON still yields one empty part.
            var total = Math.Max(1, (Json.Length + MaxPartLength - 1) / MaxPartLength);
            for (var i = 0; i < total; i++)
            {
                var start = i * MaxPartLength;
                yield return new QRCodePart
                {
                    Index = i + 1,
                    Total = total,
                    Data = Json.Substring(start, Math.Min(MaxPartLength, Json.Length - start))
                };
            }
        }
    }
}
