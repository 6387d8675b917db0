/*
 * Maps an object type with a name, an optional icon attachment, the checklists attached to it and
 * its per-language texts.
 */
using System.Collections.Generic;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.CheckLists;

namespace Torsavex.CES.API.Core.Data.Entities.Objects
{
    [Table("Object_Types")]
    public class ObjectType : EntityBase
    {
        /// <summary>
        /// Both sets start empty, so a new type can gather checklists and texts before it is saved.
        /// </summary>
        public ObjectType()
        {
            CheckLists = new HashSet<CheckList>();
            ObjectTypeTexts = new HashSet<ObjectTypeText>();
        }

        [Key]
        [Column("PK_Object_Type_Id")]
        public int PkObjectTypeId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// This key is nullable, so a type may have no icon. In that case the FkIconAttachment
        /// navigation stays null.
        /// </summary>
        [Column("FK_Icon_Attachment_Id")]
        public int? FkIconAttachmentId { get; set; }

        [ForeignKey("FkIconAttachmentId")]
        [InverseProperty("ObjectTypes")]
        public virtual Attachment FkIconAttachment { get; set; }
        [InverseProperty("FkObjectType")]
        public virtual ICollection<CheckList> CheckLists { get; set; }
        [InverseProperty("FkObjectType")]
        public virtual ICollection<ObjectTypeText> ObjectTypeTexts { get; set; }
    }
}
