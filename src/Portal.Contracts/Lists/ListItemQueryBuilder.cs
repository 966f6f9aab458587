/*
 * Two fluent builders assemble a ListItemQuery. ListItemFieldFilterBuilder collects conditions on
 * a single column. ListItemQueryBuilder holds view, paging, search, group and sort settings and
 * turns them into the query in Build. Where and WhereField each replace the whole filter, so only
 * the last filter call survives. Sort rules accumulate in call order and are serialized by
 * QuerySortJson only when at least one exists.
 */
using System.Linq;

namespace Portal.Contracts.Lists;

/// <summary>
/// Build <see cref="ListItemQuery"/> without manual JSON in:
/// <code>ListItemQueryBuilder.ForList(listId).WhereField("status", f =&gt; f.Eq("open")).OrderBy("priority", desc: true).Take(50);</code>
/// </summary>
public sealed class ListItemFieldFilterBuilder
{
    private readonly string _column;
    private readonly List<FilterCondition> _conditions = new();

    internal ListItemFieldFilterBuilder(string column) => _column = column;

    public ListItemFieldFilterBuilder Eq(object? value) => Add("eq", value);
    public ListItemFieldFilterBuilder Ne(object? value) => Add("ne", value);
    public ListItemFieldFilterBuilder Contains(string value) => Add("contains", value);
    public ListItemFieldFilterBuilder StartsWith(string value) => Add("startsWith", value);
    public ListItemFieldFilterBuilder Gt(object value) => Add("gt", value);
    public ListItemFieldFilterBuilder Gte(object value) => Add("gte", value);
    public ListItemFieldFilterBuilder Lt(object value) => Add("lt", value);
    public ListItemFieldFilterBuilder Lte(object value) => Add("lte", value);
    public ListItemFieldFilterBuilder IsEmpty() => Add("isEmpty", null);
    public ListItemFieldFilterBuilder IsNotEmpty() => Add("isNotEmpty", null);

    /// <summary>
    /// Returns the live list rather than a copy; WhereField takes its own copy with ToList.
    /// </summary>
    internal IReadOnlyList<FilterCondition> BuildConditions() => _conditions;

    private ListItemFieldFilterBuilder Add(string op, object? value)
    {
        _conditions.Add(new FilterCondition(_column, op, value));
        return this;
    }
}

public sealed class ListItemQueryBuilder
{
    private Guid _listId;
    private int _page = 1;
    private Guid? _viewId;
    private int? _limit;
    private ViewFilter? _filter;
    private string? _q;
    private string? _groupKey;
    private readonly List<SortRule> _sort = new();

    /// <summary>
    /// The list id is kept here but Build does not put it into the query; callers read it through
    /// ListId.
    /// </summary>
    public static ListItemQueryBuilder ForList(Guid listId) => new() { _listId = listId };

    public Guid ListId => _listId;

    public ListItemQueryBuilder View(Guid? viewId)
    {
        _viewId = viewId;
        return this;
    }

    public ListItemQueryBuilder Where(Action<ListItemFilterBuilder> configure)
    {
        var b = ListItemFilterBuilder.Create();
        configure(b);
        _filter = b.Build();
        return this;
    }

    /// <summary>Friendlier field-centric API — no magic string ops.</summary>
    public ListItemQueryBuilder WhereField(string column, Action<ListItemFieldFilterBuilder> configure)
    {
        var b = new ListItemFieldFilterBuilder(column);
        configure(b);
        var conds = b.BuildConditions().ToList();
        // Field conditions are always joined with "and". For example, f.Gte(1).Lte(5) means both
        // bounds must hold.
        _filter = new ViewFilter("and", conds);
        return this;
    }

    public ListItemQueryBuilder OrderBy(string column, bool desc = false)
    {
        // Each call appends a rule. OrderBy("priority", true).OrderBy("title") stores priority
        // desc first, then title asc.
        _sort.Add(new SortRule(column, desc ? "desc" : "asc"));
        return this;
    }

    public ListItemQueryBuilder Page(int page)
    {
        // No range check; the value is passed through unchanged.
        _page = page;
        return this;
    }

    public ListItemQueryBuilder Take(int limit)
    {
        _limit = limit;
        return this;
    }

    public ListItemQueryBuilder Search(string? q)
    {
        _q = q;
        return this;
    }

    public ListItemQueryBuilder OpenGroup(string? groupKey)
    {
        _groupKey = groupKey;
        return this;
    }

    public ListItemQuery Build()
    {
        // An empty sort list leaves Sort null rather than serializing an empty rule set.
        var sort = _sort.Count == 0 ? null : QuerySortJson.SerializeRules(_sort);
        return new ListItemQuery
        {
            ViewId = _viewId,
            Page = _page,
            Limit = _limit,
            Sort = sort,
            Filter = _filter,
            Q = _q,
            GroupKey = _groupKey,
        };
    }
}
