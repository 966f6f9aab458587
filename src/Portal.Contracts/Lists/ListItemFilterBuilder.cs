/*
 * Collects column conditions in call order and produces a ViewFilter that joins them with a single
 * logic word. And and Or do not group conditions; they set one shared flag, so the last of them
 * called before Build applies to every condition. Build copies the list, so later additions do not
 * alter a filter that was already built.
 */
using System.Linq;

namespace Portal.Contracts.Lists;

/// <summary>Строит фильтр из условий по нескольким колонкам, объединённых через and / or.</summary>
public sealed class ListItemFilterBuilder
{
    private readonly List<FilterCondition> _conditions = new();
    /// <summary>
    /// "and" applies when neither And nor Or is called. For example, Eq("a",1).Or().Eq("b",2).And()
    /// yields "and" over both conditions.
    /// </summary>
    private string _logic = "and";

    public static ListItemFilterBuilder Create() => new();

    public ListItemFilterBuilder And()
    {
        _logic = "and";
        return this;
    }

    public ListItemFilterBuilder Or()
    {
        _logic = "or";
        return this;
    }

    public ListItemFilterBuilder Eq(string column, object? value) => Add(column, "eq", value);
    public ListItemFilterBuilder Ne(string column, object? value) => Add(column, "ne", value);
    public ListItemFilterBuilder Contains(string column, string value) => Add(column, "contains", value);
    public ListItemFilterBuilder StartsWith(string column, string value) => Add(column, "startsWith", value);
    public ListItemFilterBuilder Gt(string column, object value) => Add(column, "gt", value);
    public ListItemFilterBuilder Gte(string column, object value) => Add(column, "gte", value);
    public ListItemFilterBuilder Lt(string column, object value) => Add(column, "lt", value);
    public ListItemFilterBuilder Lte(string column, object value) => Add(column, "lte", value);
    /// <summary>
    /// IsEmpty and IsNotEmpty store a null value.
    /// </summary>
    public ListItemFilterBuilder IsEmpty(string column) => Add(column, "isEmpty", null);
    public ListItemFilterBuilder IsNotEmpty(string column) => Add(column, "isNotEmpty", null);

    public ViewFilter Build() => new ViewFilter(_logic, _conditions.ToList());

    private ListItemFilterBuilder Add(string column, string op, object? value)
    {
        _conditions.Add(new FilterCondition(column, op, value));
        return this;
    }
}
