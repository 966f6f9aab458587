/*
 * Collects filter conditions for one fixed column. Each operator method appends a FilterCondition
 * for that column and returns the same builder, so calls can be chained.
 * LibraryFileQueryBuilder.WhereField creates the builder and runs the caller's configuration. It
 * then reads BuildConditions and wraps the result in an AND filter.
 */
using Portal.Contracts.Lists;

namespace Portal.Contracts.Libraries;

/// <summary>
/// Условия для одной колонки (объединяются в корневой AND-фильтр).
/// </summary>
public sealed class LibraryFileFieldFilterBuilder
{
    private readonly string _column;
    private readonly List<FilterCondition> _conditions = new();

    internal LibraryFileFieldFilterBuilder(string column)
    {
        _column = column;
    }

    public LibraryFileFieldFilterBuilder Eq(object? value) => Add("eq", value);

    public LibraryFileFieldFilterBuilder Ne(object? value) => Add("ne", value);

    public LibraryFileFieldFilterBuilder Contains(string? value) => Add("contains", value);

    public LibraryFileFieldFilterBuilder StartsWith(string? value) => Add("startsWith", value);

    public LibraryFileFieldFilterBuilder Gt(object? value) => Add("gt", value);

    public LibraryFileFieldFilterBuilder Gte(object? value) => Add("gte", value);

    public LibraryFileFieldFilterBuilder Lt(object? value) => Add("lt", value);

    public LibraryFileFieldFilterBuilder Lte(object? value) => Add("lte", value);

    public LibraryFileFieldFilterBuilder IsEmpty() => Add("isEmpty", null);

    public LibraryFileFieldFilterBuilder IsNotEmpty() => Add("isNotEmpty", null);

    /// <summary>
    /// Returns the builder's own list rather than a copy; WhereField copies it with ToList.
    /// </summary>
    internal IReadOnlyList<FilterCondition> BuildConditions() => _conditions;

    /// <summary>
    /// IsEmpty and IsNotEmpty pass null as the value.
    /// </summary>
    private LibraryFileFieldFilterBuilder Add(string op, object? value)
    {
        _conditions.Add(new FilterCondition(_column, op, value));
        return this;
    }
}
