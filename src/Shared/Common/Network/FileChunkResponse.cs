/*
 * Describes one chunk of a file transfer: its encoded data, checksum, first and last flags, and
 * bytes processed against the file's total.
 */
namespace Shared.Common.Network
{
	public record FileChunkResponse
	{
		public required bool IsFirst { get; set; }
		public required bool IsLast { get; set; }
		public required string FileName { get; set; }
		public required long TotalBytes { get; set; }
		public required long ProcessedBytes { get; set; }
		public required string EncodedChunk { get; set; }
		public required string Checksum { get; set; }
	}
	
}
