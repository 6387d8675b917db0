/*
 * Builds LinqKit predicates that OR together SQL LIKE substring matches on Name for organizations,
 * documents, locations, points of care and services. The five methods differ only in entity type,
 * so a change to one usually applies to all. The result converts implicitly to an expression for
 * Where, and matching case follows the database collation.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Domain.Helpers
{
    public static class PredicateHelper
    {
        #region Organization

        public static ExpressionStarter<Organization> LikeInOrganizationName(IEnumerable<string> values)
        {
            // Each value adds one alternative, so a row matches when its Name contains any value.
            var predicate = PredicateBuilder.New<Organization>();

            foreach (var value in values)
                predicate = predicate.Or(o => EF.Functions.Like(o.Name, $"%{value}%"));

            return predicate;
        }

        #endregion Organization

        #region Document

        public static ExpressionStarter<Document> LikeInDocumentName(IEnumerable<string> values)
        {
            var predicate = PredicateBuilder.New<Document>();

            foreach (var value in values)
                predicate = predicate.Or(o => EF.Functions.Like(o.Name, $"%{value}%"));

            return predicate;
        }

        #endregion Document

        #region Location

        public static ExpressionStarter<Location> LikeInLocationName(IEnumerable<string> values)
        {
            var predicate = PredicateBuilder.New<Location>();

            foreach (var value in values)
                predicate = predicate.Or(o => EF.Functions.Like(o.Name, $"%{value}%"));

            return predicate;
        }

        #endregion Location

        #region PointsOfCare

        public static ExpressionStarter<PointsOfCare> LikeInPointsOfCareName(IEnumerable<string> values)
        {
            var predicate = PredicateBuilder.New<PointsOfCare>();

            foreach (var value in values)
                predicate = predicate.Or(o => EF.Functions.Like(o.Name, $"%{value}%"));

            return predicate;
        }

        #endregion PointsOfCare

        #region Service

        public static ExpressionStarter<Service> LikeInServiceName(IEnumerable<string> values)
        {
            var predicate = PredicateBuilder.New<Service>();

            foreach (var value in values)
                predicate = predicate.Or(o => EF.Functions.Like(o.Name, $"%{value}%"));

            return predicate;
        }

        #endregion Service
    }
}
