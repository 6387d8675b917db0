/*
 * Maps a requirement row to an entity with optional links to two attachments, a point of care, a
 * recipient, a result type and a service, plus its per-language texts. Service and point of care
 * are keyed by an id and version pair, so each of those links resolves only when both parts are
 * set.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.ResultTypes;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Requirements
{
    [Table("Requirements")]
    public class Requirement : EntityBase
    {
        public Requirement()
        {
            // Starts empty so texts can be added to a new requirement without a null check.
            RequirementTexts = new HashSet<RequirementText>();
        }

        [Key]
        [Column("PK_Requirement_Id")]
        public int PkRequirementId { get; set; }
        [StringLength(64)]
        public string Code { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// All foreign keys here are nullable, which makes every relationship optional.
        /// </summary>
        [Column("FK_Document_Attachment_Id")]
        public int? FkDocumentAttachmentId { get; set; }
        [Column("FK_Service_Id")]
        public int? FkServiceId { get; set; }
        [Column("FK_Service_Version")]
        public int? FkServiceVersion { get; set; }
        [Column("FK_Point_Of_Care_Id")]
        public int? FkPointOfCareId { get; set; }
        [Column("FK_Point_Of_Care_Version")]
        public int? FkPointOfCareVersion { get; set; }
        [Column("FK_Recipient_Id")]
        public int? FkRecipientId { get; set; }
        [Column("FK_Result_Type_Id")]
        public int? FkResultTypeId { get; set; }
        [Column("FK_Document_Related_Attachment_Id")]
        public int? FkDocumentRelatedAttachmentId { get; set; }

        /// <summary>
        /// Two navigations target Attachment, so InverseProperty names the Attachment collection
        /// each one belongs to; without it the two relationships could not be told apart.
        /// </summary>
        [ForeignKey("FkDocumentAttachmentId")]
        [InverseProperty("RequirementFkDocumentAttachments")]
        public virtual Attachment FkDocumentAttachment { get; set; }
        [ForeignKey("FkDocumentRelatedAttachmentId")]
        [InverseProperty("RequirementFkDocumentRelatedAttachments")]
        public virtual Attachment FkDocumentRelatedAttachment { get; set; }
        /// <summary>
        /// Written as PointsOfCare.PointsOfCare because inside this namespace the bare name
        /// resolves to the namespace, not the class.
        /// </summary>
        [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
        [InverseProperty("Requirements")]
        public virtual PointsOfCare.PointsOfCare FkPointOfCare { get; set; }
        [ForeignKey("FkRecipientId")]
        [InverseProperty("Requirements")]
        public virtual Recipient FkRecipient { get; set; }
        [ForeignKey("FkResultTypeId")]
        [InverseProperty("Requirements")]
        public virtual ResultType FkResultType { get; set; }
        /// <summary>
        /// The ForeignKey lists id then version, matching the key order of Service.
        /// </summary>
        [ForeignKey("FkServiceId,FkServiceVersion")]
        [InverseProperty("Requirements")]
        public virtual Service FkService { get; set; }
        [InverseProperty("FkRequirement")]
        public virtual ICollection<RequirementText> RequirementTexts { get; set; }
    }
}
