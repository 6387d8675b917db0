/*
 * Request to change a channel type's texts. The id is required but Texts is optional.
 * LanguageArray runs with false, where the create request uses true.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeUpdateModel : UserRequester
    {
        [Required]
        public int? ChannelTypeId { get; set; }

        /// <summary>
        /// LIST, LÍNGUAS DISPONÍVEIS;
        /// </summary>
        [LanguageArray(false)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
