/*
 * Full read view of a parameter: its scalar settings plus Texts, a list of ParameterTextModel
 * entries. Unlike ParameterResultModel, it has no Description field.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterGetResultModel
    {
        public int? ParameterId { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public byte? Unity { get; set; }

        public string Group { get; set; }

        public string Notes { get; set; }

        public string Field { get; set; }

        public IEnumerable<ParameterTextModel> Texts { get; set; }
    }
}
