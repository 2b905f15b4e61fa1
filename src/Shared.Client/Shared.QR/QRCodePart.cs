namespace Shared.QR
{
    /// <summary>
    /// One numbered slice of the document JSON. Index runs from 1 to Total.
    /// </summary>
    public class QRCodePart
    {
        public int Index { get; set; }

        public int Total { get; set; }

        public string Data { get; set; } = string.Empty;

        // What the QR code holds: "index/total:data", so a reader can put the parts back in order and knows when it has all of them.
        public string Content => $"{Index}/{Total}:{Data}";
    }
}
