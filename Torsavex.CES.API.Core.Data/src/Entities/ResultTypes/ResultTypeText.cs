/*
 * Holds one language-tagged name and description for a result type through a required foreign key,
 * and does not derive from EntityBase as its parent does.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.ResultTypes
{
    [Table("Result_Type_Texts")]
    public class ResultTypeText
    {
        [Key]
        [Column("PK_Result_Type_Text_Id")]
        public int PkResultTypeTextId { get; set; }
        [Column("FK_Result_Type_Id")]
        public int FkResultTypeId { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// No StringLength is set, so this entity places no length limit on the description.
        /// </summary>
        public string Description { get; set; }

        [ForeignKey("FkResultTypeId")]
        [InverseProperty("ResultTypeTexts")]
        public virtual ResultType FkResultType { get; set; }
    }
}
