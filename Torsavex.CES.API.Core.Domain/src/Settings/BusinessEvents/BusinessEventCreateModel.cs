/*
 * Request to create a business event from its per-language texts; at least one text entry must be
 * sent.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventCreateModel : UserRequester
{
    [LanguageArray(true)]
    [Required]
    [MinLength(1)]
    public IEnumerable<BusinessEventTextModel> Texts { get; set; }
}
