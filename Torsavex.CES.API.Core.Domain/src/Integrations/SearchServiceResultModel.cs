using Torsavex.CES.API.Core.Domain.Models.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Recipients;
using Torsavex.CES.API.Core.Domain.Models.Services;

namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// A published service, with names in the requested language.
    /// </summary>
    public class SearchServiceResultModel
    {
        /// <summary>
        /// ServiceId and ServiceVersion together identify one version of the service.
        /// </summary>
        public int ServiceId { get; set; }
        public int ServiceVersion { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        /// <summary>
        /// Both the code and the id of the organization are returned, matching the two organization
        /// filters in SearchServiceModel.
        /// </summary>
        public string OrganizationCode { get; set; }
        public string Organization { get; set; }
        /// <summary>
        /// Type, category and subcategory each come as an id plus its name; any of them may be
        /// null.
        /// </summary>
        public int? ServiceTypeId { get; set; }
        public string ServiceType { get; set; }
        public int? ServiceCategoryId { get; set; }
        public string ServiceCategory { get; set; }
        public int? ServiceSubCategoryId { get; set; }
        public string ServiceSubCategory { get; set; }
        public string EconomicActivity { get; set; }
        public bool? ServiceInternal { get; set; }
        /// <summary>
        /// Virtual and StateSupport are nested models and may be null.
        /// </summary>
        public ServiceVirtualModel Virtual { get; set; }
        public ServiceSupportModel StateSupport { get; set; }
        /// <summary>
        /// Contacts and Legislations are sequences; callers should allow for null as well as for
        /// empty.
        /// </summary>
        public IEnumerable<RecipientModel> Contacts { get; set; }
        public IEnumerable<LegislationModel> Legislations { get; set; }
        public string Generic1 { get; set; }
        public string Generic2 { get; set; }
        public string Generic3 { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
    }
}
