/*
 * Stores the name and description of one organization relation type in one two-letter language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Related_Type_Texts")]
    public class OrganizationRelatedTypeText
    {
        [Key]
        [Column("PK_Organization_Related_Type_Text_Id")]
        public int PkOrganizationRelatedTypeTextId { get; set; }
        /// <summary>
        /// This foreign key is not nullable, so every text row must belong to a relation type.
        /// </summary>
        [Column("FK_Organization_Related_Type_Id")]
        public int FkOrganizationRelatedTypeId { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkOrganizationRelatedTypeId")]
        [InverseProperty("OrganizationRelatedTypeTexts")]
        public virtual OrganizationRelatedType FkOrganizationRelatedType { get; set; }
    }
}
