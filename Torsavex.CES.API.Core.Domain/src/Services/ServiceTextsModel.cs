namespace Torsavex.CES.API.Core.Domain.Models.Services;

/// <summary>
/// Modelo de textos do serviço
/// </summary>
public class ServiceTextsModel: TextModel
{
    /// <summary>
    /// Abreviatura
    /// </summary>
    public string? Abreviation { get; set; }
    /// <summary>
    /// Descrição do processo
    /// </summary>
    public string? ServiceProcedure { get; set; }
    /// <summary>
    /// Palavras-chave
    /// </summary>
    public string? Keywords { get; set; }
    /// <summary>
    /// Comentários da Versão
    /// </summary>
    public string? VersionComments { get; set; }
}
