/*
 * Maps a result type, a named lookup that requirements may point to and that owns per-language
 * texts. Both collections are the inverse ends of foreign keys declared on Requirement and
 * ResultTypeText.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Requirements;

namespace Torsavex.CES.API.Core.Data.Entities.ResultTypes
{
    [Table("Result_Types")]
    public class ResultType : EntityBase
    {
        public ResultType()
        {
            // Both collections start empty so a new instance can take added children without null
            // checks.
            Requirements = new HashSet<Requirement>();
            ResultTypeTexts = new HashSet<ResultTypeText>();
        }

        [Key]
        [Column("PK_Result_Type_Id")]
        public int PkResultTypeId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }

        [InverseProperty("FkResultType")]
        public virtual ICollection<Requirement> Requirements { get; set; }
        [InverseProperty("FkResultType")]
        public virtual ICollection<ResultTypeText> ResultTypeTexts { get; set; }
    }
}
