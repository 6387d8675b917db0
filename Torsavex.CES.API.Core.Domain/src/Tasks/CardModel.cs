/*
 * Pairs a record state id with a total count for that state.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

public class CardModel
{
    public int RecordStateId { get; set; }
    public int Total { get; set; }
}
