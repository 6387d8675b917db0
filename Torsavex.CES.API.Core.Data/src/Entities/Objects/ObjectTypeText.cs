/*
 * Holds the name and description of one object type in one language. The language code is limited
 * to two characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Objects
{
    [Table("Object_Type_Texts")]
    public class ObjectTypeText
    {
        /// <summary>
        /// Only the text id is the key. The pair of type and language is not part of it, so this
        /// class does not keep one text per language.
        /// </summary>
        [Key]
        [Column("PK_Object_Type_Text_Id")]
        public int PkObjectTypeTextId { get; set; }
        [Column("FK_Object_Type_Id")]
        public int FkObjectTypeId { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkObjectTypeId")]
        [InverseProperty("ObjectTypeTexts")]
        public virtual ObjectType FkObjectType { get; set; }
    }
}
