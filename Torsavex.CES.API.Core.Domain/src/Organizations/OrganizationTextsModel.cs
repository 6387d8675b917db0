/*
 * Organization text fields added on top of TextModel, such as abbreviation, legislation, mission,
 * manager role and keywords. None of them carries a validation attribute here.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationTextsModel : TextModel
    {

        public string Abreviation { get; set; }

        public string Legislation { get; set; }

        public string Mission { get; set; }

        public string ManagerRoleDescription { get; set; }

        public string Keywords { get; set; }

        public string VersionComments { get; set; }
    }
}
