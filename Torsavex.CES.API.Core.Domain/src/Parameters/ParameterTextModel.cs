/*
 * One language's text for a parameter. Language and Name reject null, empty or whitespace values,
 * while Description is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterTextModel
    {
        [Required(AllowEmptyStrings = false)]
        public string Language { get; set; } = null;

        [Required(AllowEmptyStrings = false)]
        public string Name { get; set; }

        public string Description { get; set; }

    }
}
