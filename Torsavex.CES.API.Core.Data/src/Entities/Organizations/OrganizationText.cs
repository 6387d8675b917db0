/*
 * Holds the language-specific descriptive text of one organization version. The text is tied to
 * that exact version through a composite id and version key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Texts")]
    public class OrganizationText
    {
        [Key]
        [Column("PK_Organization_Text_Id")]
        public int PkOrganizationTextId { get; set; }
        /// <summary>
        /// The id and version pair ties each text to a single organization version, so every
        /// version carries its own texts.
        /// </summary>
        [Column("FK_Organization_Id")]
        public int FkOrganizationId { get; set; }
        [Column("FK_Organization_Version")]
        public int FkOrganizationVersion { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        /// <summary>
        /// The property has no Column attribute, so its name, spelled Abreviation, is also the
        /// column name. Renaming the property changes the column it maps to.
        /// </summary>
        [StringLength(16)]
        public string Abreviation { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// Description, Keywords and VersionComments have no StringLength, so no length limit is
        /// declared for them here.
        /// </summary>
        public string Description { get; set; }
        [StringLength(512)]
        public string Legislation { get; set; }
        [StringLength(512)]
        public string Mission { get; set; }
        [Column("Manager_Role_Description")]
        [StringLength(512)]
        public string ManagerRoleDescription { get; set; }
        public string Keywords { get; set; }
        [Column("Version_Comments")]
        public string VersionComments { get; set; }

        [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
        [InverseProperty("OrganizationTexts")]
        public virtual Organization FkOrganization { get; set; }
    }
}
