/*
 * Request that names a source node and a target node by IdVersion, each with a type id that must
 * be present.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.TreeView;

public class TreeViewNodeUpdateModel : UserRequester
{
    [Required]
    public IdVersion Source { get; set; }
    [Required]
    public int? SourceTypeId { get; set; }

    [Required]
    public IdVersion Target { get; set; }
    [Required]
    public int? TargetTypeId { get; set; }
}
