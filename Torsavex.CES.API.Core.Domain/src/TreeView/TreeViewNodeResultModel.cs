/*
 * Node in a tree view result, identified by Id and Version, with a level, an optional parent
 * reference, a type and an optional nested Children list. ChildrenCount is worked out from
 * Children unless a count has been stored explicitly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.TreeView;

public class TreeViewNodeResultModel
{
    public int Id { get; set; }
    public int Version { get; set; }
    public int? TypeId { get; set; }
    public string Name { get; set; }
    public int RecordStateId { get; set; }
    public int Level { get; set; }
    public bool? CanHaveServices { get; set; }
    public bool? CanHavePointsOfCare { get; set; }
    public bool? Active { get; set; }
    public bool External { get; set; }
    public IdVersion? Parent { get; set; }
    public int? ParentTypeId { get; set; }
    public List<TreeViewNodeResultModel>? Children { get; set; }
    public int? TreeOrder { get; set; }

    /// <summary>
    /// Backing store for an explicit count; while it holds a value, the getter ignores Children.
    /// </summary>
    private int? childrenCount;

    public int? ChildrenCount
    {
        get
        {
            // A count set when the children were cleared (beyond the requested depth) is kept.
            if (childrenCount.HasValue)
                return childrenCount;
            // Counts the children whose TypeId is not 7, and a null TypeId counts; for example,
            // TypeIds 5, 7 and null give 2.
            if (Children != null)
                return Children.Count(x => x.TypeId != 7);
            // With no stored count and no list, the count is unknown rather than zero.
            return null;
        }
        // Setting null brings back the count worked out from Children.
        set => childrenCount = value;
    }

    /// <summary>
    /// Never written to or read from JSON.
    /// </summary>
    [JsonIgnore]
    public bool NewRecord { get; set; }
}
