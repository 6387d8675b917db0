/*
 * Result of reading one result type: its id and its text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;

public class ResultTypeGetResultModel
{
    public int ResultTypeId { get; set; }
    public IEnumerable<ResultTypeTextModel> Texts { get; set; }
}
