/*
 * Joins a service version to a service rule with an observation text; the service id, version and
 * rule id together form the key, so each rule attaches to a given version only once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Services_Service_Rules")]
    public class ServicesServiceRule
    {
        [Key]
        [Column("FK_Service_Id")]
        public int FkServiceId { get; set; }
        [Key]
        [Column("FK_Service_Version")]
        public int FkServiceVersion { get; set; }
        [Key]
        [Column("FK_Service_Rule_Id")]
        public int FkServiceRuleId { get; set; }
        public string Observations { get; set; }

        [ForeignKey("FkServiceId,FkServiceVersion")]
        [InverseProperty("ServicesServiceRules")]
        public virtual Service FkService { get; set; }
        /// <summary>
        /// The rule side uses a single id with no version, unlike the service side.
        /// </summary>
        [ForeignKey("FkServiceRuleId")]
        [InverseProperty("ServicesServiceRules")]
        public virtual ServiceRule FkServiceRule { get; set; }
    }
}
