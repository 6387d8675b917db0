/*
 * Holds support settings for one service version, keyed by the same id and version pair as
 * Service, so it acts as a one-to-one extension of that service row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Service_Support")]
    public class ServiceSupport
    {
        [Key]
        [Column("PK_Service_Id")]
        public int PkServiceId { get; set; }
        [Key]
        [Column("PK_Service_Version")]
        public int PkServiceVersion { get; set; }
        [Column("State_Support")]
        public bool StateSupport { get; set; }
        [StringLength(2048)]
        public string Url { get; set; }
        [Column("External_System_Id")]
        [StringLength(128)]
        public string ExternalSystemId { get; set; }
        [Column("Process_Id")]
        [StringLength(128)]
        public string ProcessId { get; set; }

        /// <summary>
        /// The key columns double as the foreign key, listed id then version, so a support row
        /// cannot exist without its service version.
        /// </summary>
        [ForeignKey("PkServiceId,PkServiceVersion")]
        [InverseProperty("ServiceSupport")]
        public virtual Service PkService { get; set; }
    }
}
