/*
 * Lists the associations of one service version; ServiceId and ServiceVersion are required, and
 * the record-state filter list may be left null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;

public class ServiceAssociationSearchModel : BaseSearch
{
    [Required]
    public int? ServiceId { get; set; }
    [Required]
    public int? ServiceVersion { get; set; }
    public IList<int?>? RecordStateTypeIds { get; set; }
}
