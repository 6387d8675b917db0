/*
 * Enumerates default parameters with explicit values 1 to 8. Each member carries Lookup, a
 * Portuguese and English label through Text, and a Description key. Because the numbers are set
 * explicitly, reordering or inserting members does not shift existing values.
 */
using System.ComponentModel;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums;

/// <summary>
/// List of default parameters
/// </summary>
public enum ParameterEnum
{
    [Lookup]
    [Text(pt: "Excluir código de entidade em emails", en: "Exclude Organization Code in email")]
    [Description("ExcludeOrganizationCode")]
    ExcludeOrganizationCode = 1,

    [Lookup]
    [Text(pt: "Data mais antiga dos catálogos", en: "Outdated date of the catalog")]
    [Description("OutdatedCatalog")]
    OutdatedCatalog = 2,

    [Lookup]
    [Text(pt: "Porta do email interno", en: "Internal Mail Port")]
    [Description("MailPort")]
    MailPort = 3,

    /// <summary>
    /// Unlike the other members, this Description key differs from the member name. Any lookup by
    /// Description must therefore use ElasticSearch_LastRun, not ElasticSearchJobLastRun.
    /// </summary>
    [Lookup]
    [Text(pt: "Última execução do Job do Elasticsearch", en: "Last Run date of the Elasticsearch job")]
    [Description("ElasticSearch_LastRun")]
    ElasticSearchJobLastRun = 4,

    /// <summary>
    /// The label gives the unit as minutes.
    /// </summary>
    [Lookup]
    [Text(pt: "Tempo de vida do token em minutos", en: "Token lifetime in minutes")]
    [Description("TokenTimeout")]
    TokenTimeout = 5,

    [Lookup]
    [Text(pt: "Nível máximo da hierarquia", en: "Hierarchical maximum level")]
    [Description("HierarchicalMaxLevel")]
    HierarchicalMaxLevel = 6,

    [Lookup]
    [Text(pt: "Limiar de duplicados", en: "Duplicate threshold")]
    [Description("DuplicateThreshold")]
    DuplicateThreshold = 7,

    [Lookup]
    [Text(pt: "Data de início do projeto", en: "Project start date")]
    [Description("ProjectStartDate")]
    ProjectStartDate = 8,
}
