using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of contact, seeded with their value as id.
    /// </summary>
    public enum ContactTypeEnum
    {
        [Text("Telefone", "Phone")]
        Phone = 1,

        [Text("Email", "Email")]
        Email = 2,

        [Text("Fax", "Fax")]
        Fax = 3,

        [Text("Sítio web", "Website")]
        Website = 4,
    }
}
