namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Text of a record in one language.
    /// </summary>
    public class TextModel
    {
        public string Language { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
