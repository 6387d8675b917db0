/*
 * Records the identifier that one location version has in a named external system, along with
 * free-text observations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Locations
{
    [Table("Location_External_Systems")]
    public class LocationExternalSystem
    {
        /// <summary>
        /// The location id, the location version and the external id together form the key. The
        /// same external id can therefore appear once for each location version.
        /// </summary>
        [Key]
        [Column("FK_Location_Id")]
        public int FkLocationId { get; set; }
        [Key]
        [Column("FK_Location_Version")]
        public int FkLocationVersion { get; set; }
        [Key]
        [Column("PK_Location_External_Id")]
        public int PkLocationExternalId { get; set; }
        [Column("External_System_Name")]
        [StringLength(128)]
        public string ExternalSystemName { get; set; }
        public string Observations { get; set; }

        [ForeignKey("FkLocationId,FkLocationVersion")]
        [InverseProperty("LocationExternalSystems")]
        public virtual Location FkLocation { get; set; }
    }
}
