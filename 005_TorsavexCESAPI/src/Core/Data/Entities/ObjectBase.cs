namespace Torsavex.CES.API.Core.Data.Entities;

/// <summary>
/// Base for versioned catalogue records; Code is unique while Name is the display name, and
/// ApprovedVersion starts at 1 on a new instance rather than null.
/// </summary>
public class ObjectBase : EntityBase
{
    /// <summary>
    /// object main name
    /// requerido
    /// max 300
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// object code
    /// requerido
    /// unique
    /// max 15
    /// </summary>
    public string Code { get; set; } = null!;
    
    /// <summary>
    /// state type
    /// requerido
    /// default: 5
    /// </summary>
    public int FkRecordStateTypeId { get; set; }

    /// <summary>
    /// current approved version
    /// </summary>
    public int? ApprovedVersion { get; set; } = 1;

    /// <summary>
    /// Version start date
    /// </summary>
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// Last Approved Version Date
    /// </summary>
    public DateTime? ApprovedDate { get; set; }
}
