/*
 * Maps a row of the Reports table to an entity that must reference exactly one Attachment,
 * reachable from either side through Entity Framework navigations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Attachments;

namespace Torsavex.CES.API.Core.Data.Entities.Reports
{
    [Table("Reports")]
    public class Report : EntityBase
    {
        [Key]
        [Column("PK_Report_Id")]
        public int PkReportId { get; set; }
        [StringLength(128)]
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Non-nullable, so the relationship is required and a report cannot be saved without an
        /// attachment id.
        /// </summary>
        [Column("FK_Attachment_Id")]
        public int FkAttachmentId { get; set; }

        /// <summary>
        /// InverseProperty pairs this navigation with Attachment.Reports, so both ends describe one
        /// relationship.
        /// </summary>
        [ForeignKey("FkAttachmentId")]
        [InverseProperty("Reports")]
        public virtual Attachment FkAttachment { get; set; }
    }
}
