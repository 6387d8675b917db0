/*
 * A join entity that records which organization type may have which child type, with optional
 * observations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Types_Children")]
    public class OrganizationTypesChild
    {
        /// <summary>
        /// The parent type id and the child type id together form the key, so each pair can appear
        /// only once.
        /// </summary>
        [Key]
        [Column("FK_Organization_Type_Id")]
        public int FkOrganizationTypeId { get; set; }
        [Key]
        [Column("FK_Organization_Children_Type_Id")]
        public int FkOrganizationChildrenTypeId { get; set; }
        public string Observations { get; set; }

        /// <summary>
        /// Both navigations target OrganizationType. InverseProperty keeps them in separate
        /// collections on that type.
        /// </summary>
        [ForeignKey("FkOrganizationChildrenTypeId")]
        [InverseProperty("OrganizationTypesChildFkOrganizationChildrenTypes")]
        public virtual OrganizationType FkOrganizationChildrenType { get; set; }
        [ForeignKey("FkOrganizationTypeId")]
        [InverseProperty("OrganizationTypesChildFkOrganizationTypes")]
        public virtual OrganizationType FkOrganizationType { get; set; }
    }
}
