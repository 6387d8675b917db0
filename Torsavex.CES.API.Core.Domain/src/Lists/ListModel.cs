namespace Torsavex.CES.API.Core.Domain.Models.Lists
{
    /// <summary>
    /// Request of a pick-list in one language.
    /// </summary>
    public class ListModel : UserRequester
    {
        public string Lang { get; set; }
        public bool OnlyPublishState { get; set; }
        public bool? ForLocation { get; set; }
        public bool? CanHaveServices { get; set; }
        public bool? CanHavePointsOfCare { get; set; }
    }
}
