/*
 * Maps one row of the Locations table to an entity keyed by an id and version pair. Its scalar
 * columns hold address and geographic data. Its navigation properties tie the location to
 * divisions, a location type, a record state, one version of a parent organization and three user
 * roles. Five child collections hold rows whose FkLocation navigation points back at this
 * location.
 */
using System.Collections.Generic;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Locations
{
    [Table("Locations")]
    public class Location : ObjectBase
    {
        /// <summary>
        /// Every new instance starts with this set to true, so a location is active unless the
        /// caller clears the flag before saving.
        /// </summary>
        [Column("Location_Active")]
        public bool LocationActive { get; set; } = true;
        /// <summary>
        /// Each child collection starts as an empty HashSet, so code can add addresses, texts,
        /// refusals or links to a new location without first checking for null.
        /// </summary>
        public Location()
        {
            Addresses = new HashSet<Address>();
            LocationExternalSystems = new HashSet<LocationExternalSystem>();
            LocationRefusals = new HashSet<LocationRefusal>();
            LocationTexts = new HashSet<LocationText>();
            LocationsOrganizations = new HashSet<LocationsOrganization>();
        }

        /// <summary>
        /// The id and version together identify a row. Child tables such as
        /// Location_External_Systems reference both values, so one id can exist in several
        /// versions.
        /// </summary>
        [Key]
        [Column("PK_Location_Id")]
        public int PkLocationId { get; set; }
        [Key]
        [Column("PK_Location_Version")]
        public int PkLocationVersion { get; set; }
        /// <summary>
        /// These foreign keys are nullable, so the division, type, island, county and parish are
        /// all optional. When a key is null, its navigation stays unset.
        /// </summary>
        [Column("FK_Division_Id")]
        public int? FkDivisionId { get; set; }
        [Column("FK_Location_Type_Id")]
        public int? FkLocationTypeId { get; set; }
        /// <summary>
        /// The parent organization id and version together make up one composite foreign key for
        /// FkOrganizationParent, so the link points at one specific organization version.
        /// </summary>
        [Column("Fk_Organization_Parent_Id")]
        public int? FkOrganizationParentId { get; set; }
        [Column("Fk_Organization_Parent_Version")]
        public int? FkOrganizationParentVersion { get; set; }
        [Column("Zip_Code")]
        [StringLength(8)]
        public string ZipCode { get; set; }
        /// <summary>
        /// Island, county and parish refer to rows of Division, the same entity as FkDivisionId.
        /// Each one has its own navigation below.
        /// </summary>
        [Column("FK_Island_Id")]
        public int? FkIslandId { get; set; }
        [Column("FK_County_Id")]
        public int? FkCountyId { get; set; }
        [Column("FK_Parish_Id")]
        public int? FkParishId { get; set; }
        [StringLength(128)]
        public string Locality { get; set; }
        [StringLength(255)]
        public string Address { get; set; }
        /// <summary>
        /// Coordinates are stored as text of up to 64 characters. Nothing here parses them, so
        /// callers that need numbers must convert the text themselves.
        /// </summary>
        [StringLength(64)]
        public string Latitude { get; set; }
        [StringLength(64)]
        public string Longitude { get; set; }
        [Column("Import_Id")]
        public int? ImportId { get; set; }

        /// <summary>
        /// Three navigations share the User target type. Each InverseProperty pairs one of them
        /// with its own collection on User, so EF does not merge the roles into one relationship.
        /// </summary>
        [ForeignKey("FkApprovedBy")]
        [InverseProperty("LocationFkApprovedByNavigations")]
        public virtual User FkApprovedByNavigation { get; set; }
        [ForeignKey("FkCreatedBy")]
        [InverseProperty("LocationFkCreatedByNavigations")]
        public virtual User FkCreatedByNavigation { get; set; }
        [ForeignKey("FkUpdatedBy")]
        [InverseProperty("LocationFkUpdatedByNavigations")]
        public virtual User FkUpdatedByNavigation { get; set; }
        /// <summary>
        /// The four Division navigations need InverseProperty for the same reason. Each one lands
        /// in a separate collection on Division.
        /// </summary>
        [ForeignKey("FkCountyId")]
        [InverseProperty("LocationFkCounties")]
        public virtual Division FkCounty { get; set; }
        [ForeignKey("FkDivisionId")]
        [InverseProperty("LocationFkDivisions")]
        public virtual Division FkDivision { get; set; }
        [ForeignKey("FkIslandId")]
        [InverseProperty("LocationFkIslands")]
        public virtual Division FkIsland { get; set; }
        [ForeignKey("FkLocationTypeId")]
        [InverseProperty("Locations")]
        public virtual LocationType FkLocationType { get; set; }
        [ForeignKey("FkParishId")]
        [InverseProperty("LocationFkParishes")]
        public virtual Division FkParish { get; set; }
        [ForeignKey("FkRecordStateTypeId")]
        [InverseProperty("Locations")]
        public virtual RecordStateType FkRecordStateType { get; set; }
        /// <summary>
        /// Each InverseProperty here names the FkLocation navigation on the child type, which pairs
        /// the two sides into one relationship.
        /// </summary>
        [InverseProperty("FkLocation")]
        public virtual ICollection<Address> Addresses { get; set; }
        [InverseProperty("FkLocation")]
        public virtual ICollection<LocationExternalSystem> LocationExternalSystems { get; set; }
        [InverseProperty("FkLocation")]
        public virtual ICollection<LocationRefusal> LocationRefusals { get; set; }
        [InverseProperty("FkLocation")]
        public virtual ICollection<LocationText> LocationTexts { get; set; }
        [InverseProperty("FkLocation")]
        public virtual ICollection<LocationsOrganization> LocationsOrganizations { get; set; }
        [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
        [InverseProperty("Locations")]
        public virtual Organization FkOrganizationParent { get; set; }
    }
}
