/*
 * Request to delete a channel type, identified by a required nullable ChannelTypeId.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeDeleteModel : UserRequester
    {
        [Required]
        public int? ChannelTypeId { get; set; }
    }
}
