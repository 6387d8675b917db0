/*
 * Holds the virtual settings for one service version, keyed by the same id and version pair as
 * Service, which makes it a one-to-one extension of that row alongside ServiceSupport.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Service_Virtual")]
    public class ServiceVirtual
    {
        [Key]
        [Column("PK_Service_Id")]
        public int PkServiceId { get; set; }
        [Key]
        [Column("PK_Service_Version")]
        public int PkServiceVersion { get; set; }
        public bool Virtual { get; set; }
        [StringLength(2048)]
        public string Url { get; set; }
        [Column("External_System_Id")]
        [StringLength(128)]
        public string ExternalSystemId { get; set; }
        [Column("Process_Id")]
        [StringLength(128)]
        public string ProcessId { get; set; }
        /// <summary>
        /// Nullable, so unlike the required Virtual flag this one can be left unset, with null kept
        /// distinct from false.
        /// </summary>
        [Column("Can_Executed_By_Third_Party")]
        public bool? CanExecutedByThirdParty { get; set; }

        [ForeignKey("PkServiceId,PkServiceVersion")]
        [InverseProperty("ServiceVirtual")]
        public virtual Service PkService { get; set; }
    }
}
