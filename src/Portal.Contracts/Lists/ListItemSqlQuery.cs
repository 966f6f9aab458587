namespace Portal.Contracts.Lists;

/// <summary>Результат компиляции запроса (параметризованный SQL WHERE + ORDER BY).</summary>
public sealed class ListItemSqlQuery
{
    public required string WhereClause { get; init; }
    public required string OrderByClause { get; init; }
    /// <summary>
    /// Maps each parameter name used in the clauses to its value; values may be null.
    /// </summary>
    public required IReadOnlyDictionary<string, object?> Parameters { get; init; }

    /// <summary>
    /// When true, <c>_portal_list_id</c> is already a literal inlined in WhereClause.
    /// </summary>
    public bool UseLiteralListId { get; set; }
}
