/*
 * Records one import run in Import_Status: the user who started it, when it started, its Status
 * code, how many objects it held, the files involved and the errors gathered. Serialized turns
 * that record into camelCase JSON and is marked [NotMapped], so it has no column.
 */
using System;
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.ImportStatus;

[Table("Import_Status")]
public class ImportStatus
{
    [Key]
	[Column("PK_Import_Status_Id")]
	public string PKImportStatusId { get; set; }

	[Column("FK_User_Id")]
	public int FKUserId { get; set; }

	[Column("Created_Date")]
	public DateTime CreatedDate { get; set; }

	[Column("Status")]
	public int Status { get; set; }

	[Column("Total_Objects")]
	public int TotalObjects { get; set; }

	[Column("Errors")]
	public string? Errors { get; set; }

	[Column("Filename_Initial")]
	public string? FilenameInitial { get; set; }

	[Column("Filename_Final")]
	public string? FilenameFinal { get; set; }

	[NotMapped]
	public string Serialized {
		get {
			// Errors are kept as one text of lines (AppendLine); blank entries are dropped, and a null
			// Errors gives errors: null. "a\r\n\r\nb" becomes ["a","b"].
			var errors = Errors?.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			// Builds a fresh anonymous object on each read and leaves out FKUserId. Names are
			// camel-cased, so TotalObjects is written as totalObjects, and Errors is written as an
			// array of lines.
			return JsonSerializer.Serialize(new
			{
				PKImportStatusId,
				TotalObjects,
				Status,
				CreatedDate,
				Errors = errors,
				FilenameInitial,
				FilenameFinal
			}, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase});
		}
	}
}
