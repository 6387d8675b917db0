/*
 * Shared field lists and the analyzer name for building queries. FOLDINGANALYZER matches the
 * custom analyzer defined when an index is created. Each method returns a new array on every call,
 * so callers may change it. The "pt.*" and "en.*" patterns cover every subfield.
 */
using Torsavex.CES.API.ElasticSearch.Interfaces;
using Nest;

namespace Torsavex.CES.API.ElasticSearch;

public static class QueryHelper
{
	public const string FOLDINGANALYZER = "folding-analyzer";
	public static string[] FieldsToSearch()
	{
		return new string[]
		{
			"code",
			"pt.*",
			"en.*",
			"nipc"
		};
	}
	public static string[] FieldsToResponse()
	{
		return new string[]
		{
			"id",
			"index",
			"version",
			"code",
			"pt.type",
			"pt.name",
			"en.type",
			"en.name",
			"startDate",
			"endDate",
			"organizationParent",
            "address.*",
			"economicActivity",
            "type",
            "category",
            "active"
        };
	}
}
