using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// States of a versioned record, seeded with their value as id.
    /// Draft 2, Submitted 3, PendingApproval 4, Approved 5 (published), Refused 6, Extinct 9.
    /// </summary>
    public enum RecordStateTypeEnum
    {
        [Text("Ficha", "Data sheet")]
        DataSheet = 1,

        [Text("Rascunho", "Draft")]
        Draft = 2,

        [Text("Submetido", "Submitted")]
        Submitted = 3,

        [Text("Pendente de aprovação", "Pending approval")]
        PendingApproval = 4,

        [Text("Aprovado", "Approved")]
        Approved = 5,

        [Text("Recusado", "Refused")]
        Refused = 6,

        [Text("Cancelado", "Cancelled")]
        Cancelled = 7,

        [Text("Histórico", "History")]
        History = 8,

        [Text("Extinto", "Extinct")]
        Extinct = 9,
    }
}
