/*
 * Holds one language-tagged name and description for a service type, joined by the required
 * FK_Service_Type_Id; unlike ServiceType it does not derive from EntityBase.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Service_Type_Texts")]
    public class ServiceTypeText
    {
        [Key]
        [Column("PK_Service_Type_Text_Id")]
        public int PkServiceTypeTextId { get; set; }
        [Column("FK_Service_Type_Id")]
        public int FkServiceTypeId { get; set; }
        /// <summary>
        /// At most two characters, enforced by the column length and by validation.
        /// </summary>
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkServiceTypeId")]
        [InverseProperty("ServiceTypeTexts")]
        public virtual ServiceType FkServiceType { get; set; }
    }
}
