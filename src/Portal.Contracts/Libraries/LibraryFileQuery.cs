namespace Portal.Contracts.Libraries;

/// <summary>
/// Параметры запроса файлов библиотеки (list-style query); строится через <see cref="LibraryFileQueryBuilder"/>.
/// </summary>
public sealed class LibraryFileQuery
{
    public Guid? ParentId { get; set; }

    public Guid? ViewId { get; set; }

    /// <summary>
    /// Defaults to 1, the same start value the builder uses.
    /// </summary>
    public int Page { get; set; } = 1;

    public int? Limit { get; set; }

    /// <summary>
    /// Serialized JSON sort rules, not a column name; null means no sort was set.
    /// </summary>
    public string? Sort { get; set; }

    public Lists.ViewFilter? Filter { get; set; }

    public string? Q { get; set; }

    public string? GroupKey { get; set; }
}
