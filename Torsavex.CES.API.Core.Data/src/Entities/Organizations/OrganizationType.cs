/*
 * Models organization types as a tree. Each type has a level and an optional parent reached
 * through FkOrganizationTypeId, and its direct children sit in InverseFkOrganizationType. A
 * separate set of OrganizationTypesChild rows lists which child types are allowed, in both
 * directions. The type also holds its per-language texts and the organizations of this type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organization_Types")]
    public class OrganizationType : EntityBase
    {
        /// <summary>
        /// All five collections start empty, so a new type can gain child types, texts,
        /// allowed-child rows and organizations before it is saved.
        /// </summary>
        public OrganizationType()
        {
            InverseFkOrganizationType = new HashSet<OrganizationType>();
            OrganizationTypeTexts = new HashSet<OrganizationTypeText>();
            OrganizationTypesChildFkOrganizationChildrenTypes = new HashSet<OrganizationTypesChild>();
            OrganizationTypesChildFkOrganizationTypes = new HashSet<OrganizationTypesChild>();
            Organizations = new HashSet<Organization>();
        }

        [Key]
        [Column("PK_Organization_Type_Id")]
        public int PkOrganizationTypeId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// The level is a plain integer, and nothing here checks it against the parent type's
        /// level.
        /// </summary>
        [Column("Organization_Level")]
        public int OrganizationLevel { get; set; }
        /// <summary>
        /// This self reference is nullable, and a null value marks a root type with no parent.
        /// </summary>
        [Column("FK_Organization_Type_Id")]
        public int? FkOrganizationTypeId { get; set; }

        /// <summary>
        /// Parent and children belong to the same entity. InverseProperty pairs FkOrganizationType
        /// with InverseFkOrganizationType, so EF builds a single self relationship.
        /// </summary>
        [ForeignKey("FkOrganizationTypeId")]
        [InverseProperty("InverseFkOrganizationType")]
        public virtual OrganizationType FkOrganizationType { get; set; }
        [InverseProperty("FkOrganizationType")]
        public virtual ICollection<OrganizationType> InverseFkOrganizationType { get; set; }
        [InverseProperty("FkOrganizationType")]
        public virtual ICollection<OrganizationTypeText> OrganizationTypeTexts { get; set; }
        /// <summary>
        /// OrganizationTypesChild references this type twice, so each role gets its own collection.
        /// One holds rows where this type is the allowed child, and the other holds rows where it
        /// is the parent.
        /// </summary>
        [InverseProperty("FkOrganizationChildrenType")]
        public virtual ICollection<OrganizationTypesChild> OrganizationTypesChildFkOrganizationChildrenTypes { get; set; }
        [InverseProperty("FkOrganizationType")]
        public virtual ICollection<OrganizationTypesChild> OrganizationTypesChildFkOrganizationTypes { get; set; }
        [InverseProperty("FkOrganizationType")]
        public virtual ICollection<Organization> Organizations { get; set; }
    }
}
