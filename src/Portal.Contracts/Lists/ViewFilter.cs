namespace Portal.Contracts.Lists;

/// <summary>A structured filter definition for a list view.</summary>
public sealed record ViewFilter(string Logic = "and", List<FilterCondition>? Conditions = null)
{
    /// <summary>
    /// Gives a non-null empty condition list. The positional constructor's defaults leave
    /// Conditions null.
    /// </summary>
    public ViewFilter() : this("and", []) { }
}

/// <summary>A single filter predicate evaluated against a list column.</summary>
public sealed record FilterCondition(string Column, string Operator, object? Value);

/// <summary>A single sort rule applied to a list query.</summary>
public sealed record SortRule(string Column, string Direction);
