namespace Torsavex.CES.API.Core.Domain.Attributes
{
    /// <summary>
    /// Marks an enum member as a value kept in a lookup table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LookupAttribute : Attribute
    {
    }
}
