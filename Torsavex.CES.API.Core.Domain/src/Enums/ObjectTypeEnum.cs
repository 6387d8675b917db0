using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Types of object, seeded with their value as id. Organization to Location carry the ids the
    /// duplicate check and the checklists use (2 to 6).
    /// </summary>
    public enum ObjectTypeEnum
    {
        [Text("Menu", "Menu")]
        Menu = 1,

        [Text("Entidade", "Organization")]
        Organization = 2,

        [Text("Serviço", "Service")]
        Service = 3,

        [Text("Ponto de atendimento", "Point of care")]
        PointOfCare = 4,

        [Text("Documento", "Document")]
        Document = 5,

        [Text("Local", "Location")]
        Location = 6,

        [Text("Plano de acessos", "Access plan")]
        AccessPlan = 7,

        [Text("Fluxo de trabalho", "Workflow")]
        Workflow = 8,
    }
}
