/*
 * Refusal sent in ServiceChangeStateModel.Refusal, which RequiredIf marks as needed when
 * RecordStateId is 6.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Refusals;

public class RefusalModel
{
    public int RefusalTypeId { get; set; }
    public string? Description { get; set; }
}
