/*
 * Adds no fields to BaseSearch; it gives the end-term task search its own request type.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

public class TaskSearchEndTermsModel : BaseSearch
{
}
