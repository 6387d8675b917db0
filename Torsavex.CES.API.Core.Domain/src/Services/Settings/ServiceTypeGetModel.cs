using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

/// <summary>
/// Obter instãncia em ServiceType
/// </summary>
public class ServiceTypeGetModel : UserRequester
{
    /// <summary>
    /// Identificador na tabela ServiceType
    /// </summary>
    [Required]
    public int? ServiceTypeId { get; set; }
}
