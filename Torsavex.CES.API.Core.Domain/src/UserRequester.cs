namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Base of the request models: the controller sets the user who makes the request.
    /// </summary>
    public class UserRequester
    {
        public UserIdentity UserIdentity { get; set; }
    }
}
