using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

/// <summary>
/// Eliminar instãncia em RecipientType
/// </summary>
public class RecipientTypeDeleteModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela RecipientType
    /// </summary>
    [Required]
    public int? RecipientTypeId { get; set; }
}
