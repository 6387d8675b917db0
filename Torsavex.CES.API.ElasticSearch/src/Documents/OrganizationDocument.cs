/*
 * Organization record with tax number, type, contacts, address, activity and division data and
 * related organizations. Code, Pt, En and the dates are redeclared, hiding the base members, so a
 * value written through a Document reference is not seen through these.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class OrganizationDocument : Document
    {
        public string? Code { get; set; }

        public dynamic? Pt { get; set; }

        public dynamic? En { get; set; }

        public bool? National { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string? Nipc { get; set; }

        public string? Type { get; set; }

        public dynamic[]? Contacts { get; set; }

        public string? Group { get; set; }

        public string? EconomicActivity { get; set; }

        public string? Division { get; set; }

        public string? DivisioType { get; set; }

        public dynamic? Address { get; set; }

        public dynamic[]? OrganizationRelateds { get; set; }
    }
}
