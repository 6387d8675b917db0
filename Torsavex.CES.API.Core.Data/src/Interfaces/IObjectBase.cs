/*
 * Common fields: code, name, a required record state id, optional start, end and approval dates,
 * an approver id and approved version, a history flag and three free strings.
 */
using System;

namespace Torsavex.CES.API.Core.Data.Interfaces;

public interface IObjectBase {
    string? Code { get; set; }

    string? Name { get; set; }

    int FkRecordStateTypeId { get; set; }

    DateTime? StartDate { get; set; }

    DateTime? EndDate { get; set; }

    DateTime? ApprovedDate { get; set; }

    int? FkApprovedBy { get; set; }

    int? ApprovedVersion { get; set; }

    bool InHistory { get; set; }

    string? Generic1 { get; set; }

    string? Generic2 { get; set; }

    string? Generic3 { get; set; }
}
