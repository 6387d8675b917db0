/*
 * A lookup entity that names a kind of organization relation. It carries the per-language texts
 * for that kind and the relation rows that use it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Related_Types")]
    public class OrganizationRelatedType : EntityBase
    {
        /// <summary>
        /// Both sets start empty, so a new relation type can take texts and relations before it is
        /// saved.
        /// </summary>
        public OrganizationRelatedType()
        {
            OrganizationRelatedTypeTexts = new HashSet<OrganizationRelatedTypeText>();
            OrganizationRelateds = new HashSet<OrganizationRelated>();
        }

        [Key]
        [Column("PK_Organization_Related_Type_Id")]
        public int PkOrganizationRelatedTypeId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }

        [InverseProperty("FkOrganizationRelatedType")]
        public virtual ICollection<OrganizationRelatedTypeText> OrganizationRelatedTypeTexts { get; set; }
        [InverseProperty("FkOrganizationRelatedType")]
        public virtual ICollection<OrganizationRelated> OrganizationRelateds { get; set; }
    }
}
