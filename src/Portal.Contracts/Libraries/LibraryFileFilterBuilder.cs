/*
 * Builds a root filter from leaf conditions joined by a single logic. Each column operator appends
 * a FilterCondition, and And or Or sets how all of them combine. Because _logic is one field, only
 * the last And or Or call counts, so one filter cannot mix AND and OR groups. Build snapshots the
 * conditions into a ViewFilter.
 */
using Portal.Contracts.Lists;

namespace Portal.Contracts.Libraries;

/// <summary>
/// Корневой AND/OR фильтр файлов библиотеки из листовых условий.
/// </summary>
public sealed class LibraryFileFilterBuilder
{
    private readonly List<FilterCondition> _conditions = new();
    /// <summary>
    /// Defaults to AND when neither And nor Or is called.
    /// </summary>
    private string _logic = "and";

    public static LibraryFileFilterBuilder Create() => new();

    public LibraryFileFilterBuilder And()
    {
        _logic = "and";
        return this;
    }

    public LibraryFileFilterBuilder Or()
    {
        _logic = "or";
        return this;
    }

    public LibraryFileFilterBuilder Eq(string column, object? value) => Add(column, "eq", value);
    public LibraryFileFilterBuilder Ne(string column, object? value) => Add(column, "ne", value);
    public LibraryFileFilterBuilder Contains(string column, string? value) => Add(column, "contains", value);
    public LibraryFileFilterBuilder StartsWith(string column, string? value) => Add(column, "startsWith", value);
    public LibraryFileFilterBuilder Gt(string column, object? value) => Add(column, "gt", value);
    public LibraryFileFilterBuilder Gte(string column, object? value) => Add(column, "gte", value);
    public LibraryFileFilterBuilder Lt(string column, object? value) => Add(column, "lt", value);
    public LibraryFileFilterBuilder Lte(string column, object? value) => Add(column, "lte", value);
    public LibraryFileFilterBuilder IsEmpty(string column) => Add(column, "isEmpty", null);
    public LibraryFileFilterBuilder IsNotEmpty(string column) => Add(column, "isNotEmpty", null);

    /// <summary>
    /// ToList copies the conditions, so conditions added after Build do not change a ViewFilter
    /// already returned.
    /// </summary>
    public ViewFilter Build() => new(_logic, _conditions.ToList());

    private LibraryFileFilterBuilder Add(string column, string op, object? value)
    {
        _conditions.Add(new FilterCondition(column, op, value));
        return this;
    }
}
