/*
 * Channel update request. Neither field carries Required, so validation accepts both being absent.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Channels
{
    public class ChannelUpdateModel : UserRequester
    {
        public int? ChannelId { get; set; }
        public int? ChannelTypeId { get; set; }
    }
}
