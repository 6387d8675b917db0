using Torsavex.CES.API.Core.Data.Interfaces.Devices;
using Torsavex.CES.API.Core.Data.Interfaces.Parameters;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Dependencies.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Enums.Export;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Security;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    public partial class PointOfCareService : IPointOfCareService
    {
    }
}
