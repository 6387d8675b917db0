/*
 * Request to fetch one channel type by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeGetModel : UserRequester
    {
        [Required]
        public int? ChannelTypeId { get; set; }
    }
}
