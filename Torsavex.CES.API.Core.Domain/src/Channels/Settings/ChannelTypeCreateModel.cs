/*
 * Creates a channel type from per-language texts, which must be present and hold at least one
 * entry. LanguageArray is given true here and false in the update request.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeCreateModel : UserRequester
    {
        /// <summary>
        /// LIST, LÍNGUAS DISPONÍVEIS;
        /// </summary>
        [Required]
        [MinLength(1)]
        [LanguageArray(true)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
