namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// A signed token and the time it expires.
    /// </summary>
    public class TokenResult
    {
        public string token { get; set; }
        public DateTime expiration { get; set; }
    }
}
