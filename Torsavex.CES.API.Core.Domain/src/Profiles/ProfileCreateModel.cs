using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles;

/// <summary>
/// Criar perfil
/// </summary>
public class ProfileCreateModel : UserRequester
{
    /// <summary>
    /// Indica que o perfil é criado ativo
    /// </summary>
    public bool Active { get; set; } = true;

    /// <summary>
    /// Nome do perfil
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string? Name { get; set; }

    /// <summary>
    /// Permissões associados ao perfil
    /// </summary>
    [MinLength(1)]
    public IEnumerable<int>? Permissions { get; set; }
}
