/*
 * Contact channel kinds numbered 1 to 9, each labelled in Portuguese and English through
 * TextAttribute. No member has value 0, so default(ChannelTypeEnum) matches no named channel.
 */
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    public enum ChannelTypeEnum
    {
        [Text("Não Aplicável", "Not Applicable")]
        NotApplicable = 1,

        [Text("Presencial", "In Person")]
        InPerson = 2,

        [Text("Telefone", "Phone")]
        Phone = 3,

        [Text("Fax", "Fax")]
        Fax = 4,

        [Text("Email", "Email")]
        Email = 5,

        [Text("Correio Postal", "Mail")]
        Mail = 6,

        [Text("Aplicação Web", "Web Application")]
        WebApplication = 7,

        [Text("Aplicação Móvel", "Mobile Application")]
        MobileApplication = 8,

        [Text("Saúde", "Healthcare")]
        Healthcare = 9
    }
}
