/*
 * Flattens one published document for integration searches: the document's id and version, then
 * each related type or organization as its id beside its name.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// A published document, with names in the requested language.
    /// </summary>
    public class SearchDocumentResultModel
    {
        /// <summary>
        /// With DocumentVersion, the non-nullable key of the returned document.
        /// </summary>
        public int DocumentId { get; set; }
        public int DocumentVersion { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public int? DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        public string Organization { get; set; }
        public bool? Public { get; set; }
        /// <summary>
        /// Dates are nullable, so a document may come back without them.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
    }
}
