/*
 * Point-of-care text fields added on top of TextModel: abbreviation, keywords, preconditions,
 * version comments, opening hours and attendance restrictions. All of them are optional strings.
 */
namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareTextsModel : TextModel
    {
        public string Abreviation { get; set; }

        public string Keywords { get; set; }

        public string PreConditions { get; set; }

        public string VersionComments { get; set; }

        public string OpeningHours { get; set; }

        public string AttendanceRestrictions { get; set; }

    }
}
