namespace Torsavex.CES.API.Core.Data.Enums
{
    /// <summary>
    /// Type of a node of the tree view; GroupHeader is the heading node that gathers an
    /// organization's services or points of care.
    /// </summary>
    public enum TreeViewNodeTypeEnum
    {
        Organization = 2,
        Service = 3,
        PointOfCare = 4,
        GroupHeader = 7,
    }
}
