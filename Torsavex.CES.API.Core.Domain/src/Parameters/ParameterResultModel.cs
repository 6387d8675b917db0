/*
 * Flat parameter row with a single Name and Description in place of per-language texts.
 * ParameterId and Unity are nullable.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterResultModel
    {
        public int? ParameterId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        public byte? Unity { get; set; }

        public string Group { get; set; }

        public string Notes { get; set; }

        public string Field { get; set; }
    }
}
