using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Eliminar instãncia em ServiceRelatedType
/// </summary>
public class ServiceRelatedTypeDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceRelatedType
    /// </summary>
    [Required]
    public int? ServiceRelatedTypeId { get; set; }
}
