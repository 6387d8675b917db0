/*
 * Gives derived entities shared audit and soft-delete columns. A new instance starts active, not
 * deleted, with Created set to local time, while FkCreatedBy stays 0 until a caller sets it.
 */
using Torsavex.CES.API.Core.Data.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities
{
    public class EntityBase : IEntityBase
    {
        #region Methods

        /// <summary>
        /// MemberwiseClone copies field values only, so reference members such as a subclass's
        /// navigation collections are shared with the original.
        /// </summary>
        public EntityBase ShallowCopy()
        {
            return (EntityBase)this.MemberwiseClone();
        }

        #endregion

        #region Constructores

        public EntityBase()
        {
            Active = true;
            Deleted = false;

            Created = DateTime.Now;
        }

        #endregion

        #region Atributos

        [Column(TypeName = "datetime")]
        public DateTime Created { get; set; }

        [Column("FK_Created_By")]
        public int FkCreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? Updated { get; set; }

        [Column("FK_Updated_By")]
        public int? FkUpdatedBy { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        #endregion
    }
}
