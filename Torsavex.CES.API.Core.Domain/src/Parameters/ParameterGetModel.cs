/*
 * Parameter query built on BaseSearch. Every field is nullable or a reference and carries no
 * attribute, so any subset of them may be sent.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterGetModel : BaseSearch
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
