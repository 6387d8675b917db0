/*
 * Result of reading one contact type: its id and its per-language text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;

public class ContactTypeGetResultModel
{
    public int ContactTypeId { get; set; }
    public IEnumerable<ContactTypeTextModel> Texts { get; set; }
}
