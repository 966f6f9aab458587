/*
 * Holds a WHERE clause, an ORDER BY clause and their named parameter values together.
 */
namespace Portal.Contracts.Libraries;

public sealed class LibraryFileSqlQuery
{
    public required string WhereClause { get; init; }
    public required string OrderByClause { get; init; }
    public required IReadOnlyDictionary<string, object> Parameters { get; init; }
}
