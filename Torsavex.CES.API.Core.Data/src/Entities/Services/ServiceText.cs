/*
 * Holds one language's texts for a specific service version, including name, abbreviation,
 * procedure, keywords and version comments, linked by the required id and version pair.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Service_Texts")]
    public class ServiceText
    {
        [Key]
        [Column("PK_Service_Text_Id")]
        public int PkServiceTextId { get; set; }
        [Column("FK_Service_Id")]
        public int FkServiceId { get; set; }
        /// <summary>
        /// Texts belong to a version rather than to a bare service id, so text rows of one version
        /// are not linked to another version.
        /// </summary>
        [Column("FK_Service_Version")]
        public int FkServiceVersion { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }
        [StringLength(16)]
        public string Abreviation { get; set; }
        [Column("Service_Procedure")]
        [StringLength(255)]
        public string ServiceProcedure { get; set; }
        public string Keywords { get; set; }
        [Column("Version_Comments")]
        public string VersionComments { get; set; }

        [ForeignKey("FkServiceId,FkServiceVersion")]
        [InverseProperty("ServiceTexts")]
        public virtual Service FkService { get; set; }
    }
}
