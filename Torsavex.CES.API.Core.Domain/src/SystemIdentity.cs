namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// A client system signed in with its client id, read from the token claims.
    /// </summary>
    public class SystemIdentity
    {
        public Guid ClientId { get; set; }
        public string ClientName { get; set; }
        public string RemoteIpAddress { get; set; }
    }
}
