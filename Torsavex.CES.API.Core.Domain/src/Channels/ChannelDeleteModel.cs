/*
 * Request to delete a channel, identified by a required nullable ChannelId.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels
{
    public class ChannelDeleteModel : UserRequester
    {
        [Required]
        public int? ChannelId { get; set; }
    }
}
