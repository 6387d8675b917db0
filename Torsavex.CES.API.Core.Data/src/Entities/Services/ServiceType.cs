/*
 * Maps a service type, a named category that services reference through FkServiceType and that
 * owns per-language texts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Service_Types")]
    public class ServiceType : EntityBase
    {
        public ServiceType()
        {
            // Both collections start empty so children can be added to a new type without null
            // checks; Entity Framework fills them on load.
            ServiceTypeTexts = new HashSet<ServiceTypeText>();
            Services = new HashSet<Service>();
        }

        [Key]
        [Column("PK_Service_Type_Id")]
        public int PkServiceTypeId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }

        [InverseProperty("FkServiceType")]
        public virtual ICollection<ServiceTypeText> ServiceTypeTexts { get; set; }
        [InverseProperty("FkServiceType")]
        public virtual ICollection<Service> Services { get; set; }
    }
}
