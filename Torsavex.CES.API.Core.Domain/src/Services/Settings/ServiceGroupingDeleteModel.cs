using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Eliminar instãncia em ServiceGrouping
/// </summary>
public class ServiceGroupingDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceGrouping
    /// </summary>
    [Required]
    public int? ServiceGroupingId { get; set; }
}
