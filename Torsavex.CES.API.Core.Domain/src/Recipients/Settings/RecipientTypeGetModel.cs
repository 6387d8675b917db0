using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

/// <summary>
/// Obter instãncia em RecipientType
/// </summary>
public class RecipientTypeGetModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela RecipientType
    /// </summary>
    [Required]
    public int? RecipientTypeId { get; set; }
}
