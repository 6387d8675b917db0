using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Refusals;
using System;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Alterar estado serviço
/// </summary>
public class ServiceChangeStateModel : UserRequester
{
    /// <summary>
    /// Identificador do serviço
    /// </summary>
    [Required]
    public int? ServiceId { get; set; }
    /// <summary>
    /// Versão do serviço
    /// </summary>
    [Required]
    public int? ServiceVersion { get; set; }
    /// <summary>
    /// Novo estado
    /// </summary>
    [Required]
    public int? RecordStateId { get; set; }
    /// <summary>
    /// Define se o serviço pode ser anulado caso exista outro serviço em estado aprovado
    /// </summary>
    public string? OverrideDuplicate { get; set; }
    /// <summary>
    /// Recusa
    /// </summary>
    [RequiredIf("RecordStateId", 6)]
    public RefusalModel? Refusal { get; set; }
    /// <summary>
    /// Data de fim do serviço, é obrigatório para alguns estados.
    /// Se o preenchimento deste campo for permitido e não for indicado será assumido data de inicio, se inexistente a data atual
    /// </summary>
    [RequiredIf("RecordStateId", 9)]
    public DateTime? EndDate { get; set; }
}
