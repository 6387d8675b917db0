/*
 * Recipient type as returned: its id plus the same TextModel list that the create and update
 * requests take.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

public class RecipientTypeResultModel
{
    public int RecipientTypeId { get; set; }
    public IEnumerable<TextModel>? Texts { get; set; }
}
