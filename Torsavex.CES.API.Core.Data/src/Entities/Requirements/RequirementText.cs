/*
 * Holds one localized name and description for a requirement, linked by the required
 * FK_Requirement_Id; a requirement may own many such rows.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Requirements
{
    [Table("Requirement_Texts")]
    public class RequirementText
    {
        [Key]
        [Column("PK_Requirement_Text_Id")]
        public int PkRequirementTextId { get; set; }
        [Column("FK_Requirement_Id")]
        public int FkRequirementId { get; set; }
        /// <summary>
        /// Limited to two characters, both for the column and in validation.
        /// </summary>
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkRequirementId")]
        [InverseProperty("RequirementTexts")]
        public virtual Requirement FkRequirement { get; set; }
    }
}
