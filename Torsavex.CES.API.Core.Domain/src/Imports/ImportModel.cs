namespace Torsavex.CES.API.Core.Domain.Models.Imports
{
    /// <summary>
    /// An Excel file to import, its content in Base64, and the version of its layout.
    /// </summary>
    public class ImportModel : UserRequester
    {
        public string Name { get; set; }
        public string Data { get; set; }
        public int SchemaType { get; set; }
    }
}
