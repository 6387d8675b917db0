/*
 * Create request for an organization. Texts starts null, so an omitted list stays null rather than
 * becoming empty. No property here carries a validation attribute.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationCreateModel : UserRequester
    {
        public IEnumerable<OrganizationTextsModel> Texts { get; set; } = null;

        public IdVersion ParentOrganization { get; set; }

        public DateTime? StartDate { get; set; }
    }
}
