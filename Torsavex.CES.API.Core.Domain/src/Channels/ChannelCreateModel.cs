/*
 * Request to create a channel. ChannelTypeId is nullable so that Required can reject it when
 * absent.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels
{
    public class ChannelCreateModel : UserRequester
    {
        [Required]
        public int? ChannelTypeId { get; set; }
    }
}
