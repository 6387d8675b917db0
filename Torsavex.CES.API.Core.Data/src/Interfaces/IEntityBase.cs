/*
 * Common audit fields: creation and optional update time and user id, plus active and deleted
 * flags.
 */
using System;

namespace Torsavex.CES.API.Core.Data.Interfaces;

public interface IEntityBase
{
    DateTime Created { get; set; }
    int FkCreatedBy { get; set; }
    DateTime? Updated { get; set; }
    int? FkUpdatedBy { get; set; }
    Boolean Active { get; set; }
    Boolean Deleted { get; set; }
}
