/*
 * Gives one organization type a name and a description in one two-letter language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Type_Texts")]
    public class OrganizationTypeText
    {
        [Key]
        [Column("PK_Organization_Type_Text_Id")]
        public int PkOrganizationTypeTextId { get; set; }
        /// <summary>
        /// This foreign key is not nullable, so every text row belongs to an organization type.
        /// </summary>
        [Column("FK_Organization_Type_Id")]
        public int FkOrganizationTypeId { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkOrganizationTypeId")]
        [InverseProperty("OrganizationTypeTexts")]
        public virtual OrganizationType FkOrganizationType { get; set; }
    }
}
