/*
 * Accumulates options for a library file query through chained setters, and Build turns them into
 * a LibraryFileQuery. There are two ways to filter: Where builds a root AND/OR filter, and
 * WhereField ANDs conditions on one column. Whichever of the two is called last replaces the
 * filter. Sort rules accumulate in call order and are serialized to JSON only in Build.
 */
using Portal.Contracts.Lists;

namespace Portal.Contracts.Libraries;

/// <summary>
/// Fluent-конструктор <see cref="LibraryFileQuery"/>.
/// Сортировка <c>Sort</c> — JSON rules: <c>[{"column":"name","direction":"asc"}]</c>.
/// </summary>
public sealed class LibraryFileQueryBuilder
{
    /// <summary>
    /// Exposed through LibraryId but not copied into the built query.
    /// </summary>
    private Guid _libraryId;
    private Guid? _parentId;
    private Guid? _viewId;
    private int _page = 1;
    private int? _limit;
    private ViewFilter? _filter;
    private readonly List<SortRule> _sort = new();
    private string? _q;
    private string? _groupKey;

    public static LibraryFileQueryBuilder ForLibrary(Guid libraryId) =>
        new() { _libraryId = libraryId };

    public Guid LibraryId => _libraryId;

    public LibraryFileQueryBuilder InFolder(Guid? parentId)
    {
        _parentId = parentId;
        return this;
    }

    public LibraryFileQueryBuilder View(Guid? viewId)
    {
        _viewId = viewId;
        return this;
    }

    /// <summary>Корневой AND/OR фильтр по колонкам файла и метаданным.</summary>
    public LibraryFileQueryBuilder Where(Action<LibraryFileFilterBuilder> configure)
    {
        var fb = LibraryFileFilterBuilder.Create();
        configure(fb);
        _filter = fb.Build();
        return this;
    }

    /// <summary>Фильтр (AND) из условий по одной колонке.</summary>
    public LibraryFileQueryBuilder WhereField(string column, Action<LibraryFileFieldFilterBuilder> configure)
    {
        var fb = new LibraryFileFieldFilterBuilder(column);
        configure(fb);
        var conditions = fb.BuildConditions().ToList();
        // The conditions are copied, so later changes to the field builder do not reach this
        // filter.
        _filter = new ViewFilter("and", conditions);
        return this;
    }

    public LibraryFileQueryBuilder OrderBy(string column, bool desc = false)
    {
        // Each call appends a rule, so OrderBy("name").OrderBy("size", true) yields the rules
        // [name asc, size desc] in that order.
        _sort.Add(new SortRule(column, desc ? "desc" : "asc"));
        return this;
    }

    public LibraryFileQueryBuilder Page(int page)
    {
        _page = page;
        return this;
    }

    public LibraryFileQueryBuilder Take(int limit)
    {
        _limit = limit;
        return this;
    }

    public LibraryFileQueryBuilder Search(string? q)
    {
        _q = q;
        return this;
    }

    public LibraryFileQueryBuilder OpenGroup(string? groupKey)
    {
        _groupKey = groupKey;
        return this;
    }

    public LibraryFileQuery Build()
    {
        // With no OrderBy calls, Sort stays null instead of becoming an empty JSON array.
        var sortJson = _sort.Count == 0 ? null : QuerySortJson.SerializeRules(_sort);

        return new LibraryFileQuery
        {
            ParentId = _parentId,
            ViewId = _viewId,
            Page = _page,
            Limit = _limit,
            Sort = sortJson,
            Filter = _filter,
            Q = _q,
            GroupKey = _groupKey,
        };
    }
}
