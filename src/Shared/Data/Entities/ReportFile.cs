/*
 * Report file record that does not derive from BaseDBEntity and uses string ids; Content is
 * nullable, so a record can carry metadata without bytes.
 */
namespace Shared.Data.Entities
{
	public class ReportFile
	{
		public string? Id { get; set; }

		public string? Name { get; set; }

		public string? ReportTypeId { get; set; }

		public string? RelativePath { get; set; }

		public DateTime LastModified { get; set; }

		public long Size { get; set; }

		public byte[]? Content { get; set; }
	}
}
