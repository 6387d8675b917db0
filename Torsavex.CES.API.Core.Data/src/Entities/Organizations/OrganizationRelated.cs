/*
 * Records a typed relation between two specific organization versions. Each organization end is a
 * composite foreign key of id and version, and a third key names the relation type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Related")]
    public class OrganizationRelated
    {
        /// <summary>
        /// A surrogate id is the key, so the same two organization versions can be linked more than
        /// once, for example under two relation types.
        /// </summary>
        [Key]
        [Column("PK_Organization_Related_Id")]
        public int PkOrganizationRelatedId { get; set; }
        [Column("FK_Organization_Id")]
        public int FkOrganizationId { get; set; }
        [Column("FK_Organization_Version")]
        public int FkOrganizationVersion { get; set; }
        [Column("FK_Organization_Related_Id")]
        public int FkOrganizationRelatedId { get; set; }
        [Column("FK_Organization_Related_Version")]
        public int FkOrganizationRelatedVersion { get; set; }
        [Column("FK_Organization_Related_Type_Id")]
        public int FkOrganizationRelatedTypeId { get; set; }

        /// <summary>
        /// Both ends reference Organization. Each InverseProperty names a different collection
        /// there, OrganizationRelateds and OrganizationRelatedRelateds, to keep the two roles
        /// apart.
        /// </summary>
        [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
        [InverseProperty("OrganizationRelateds")]
        public virtual Organization FkOrganization { get; set; }
        [ForeignKey("FkOrganizationRelatedId,FkOrganizationRelatedVersion")]
        [InverseProperty("OrganizationRelatedRelateds")]
        public virtual Organization FkOrganizationRelated { get; set; }
        [ForeignKey("FkOrganizationRelatedTypeId")]
        [InverseProperty("OrganizationRelateds")]
        public virtual OrganizationRelatedType FkOrganizationRelatedType { get; set; }
    }
}
