using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of object, seeded with their value as id.
    /// </summary>
    public enum ObjectTypeEnum
    {
        [Text("Entidade", "Organization")]
        Organization = 1,

        [Text("Serviço", "Service")]
        Service = 2,

        [Text("Menu", "Menu")]
        Menu = 3,

        [Text("Plano de acessos", "Access plan")]
        AccessPlan = 4,

        [Text("Fluxo de trabalho", "Workflow")]
        Workflow = 5,
    }
}
