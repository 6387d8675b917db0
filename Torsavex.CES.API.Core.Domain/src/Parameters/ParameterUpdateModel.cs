/*
 * Update request for a parameter. Only ParameterId is Required.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterUpdateModel : UserRequester
    {
        [Required]
        public int? ParameterId { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// This is a plain byte, unlike the byte? Unity in the read models. An omitted value binds
        /// 0 and cannot be told apart from an explicit 0.
        /// </summary>
        public byte Unity { get; set; }

        public string Group { get; set; }

        public string Field { get; set; }

        public string Notes { get; set; }
    }
}
