namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Per-language texts of a location, added to the common TextModel fields.
    /// </summary>
    public class LocationTextsModel : TextModel
    {
        public string Abreviation { get; set; }
        public string VersionComments { get; set; }
    }
}
