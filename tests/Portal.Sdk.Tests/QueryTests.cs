/*
 * Tests ListItemQueryBuilder and LibraryFileQueryBuilder, which gather a filter, sort rules,
 * paging, search and group into a query, and the parsers that read filter and sort JSON in loose
 * shapes. In both builders each Where or WhereField replaces the whole filter, and each OrderBy
 * appends a rule. Build writes the rules as a JSON array string, or null when there are none.
 * ViewFilterJson always gives a filter, empty on bad input, while ParseOverride gives null there.
 * QuerySortJson picks between orderBy and sort.
 */
using System.Text.Json;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;

namespace Portal.Sdk.Tests;

public class QueryTests
{
    [Fact]
    public void ListItemQueryIsBuilt()
    {
        var viewId = Guid.NewGuid();
        // Or() switches the logic of the whole group. It is not tied to the condition next to it.
        var query = ListItemQueryBuilder.ForList(Guid.NewGuid())
            .View(viewId)
            .Where(f => f.Eq("Status", "open").Gt("Priority", 2).Or())
            .OrderBy("Priority", desc: true)
            .Page(2).Take(50).Search("report").OpenGroup("g1")
            .Build();

        Assert.Equal(viewId, query.ViewId);
        Assert.Equal("or", query.Filter!.Logic);
        Assert.Equal([new FilterCondition("Status", "eq", "open"), new FilterCondition("Priority", "gt", 2)], query.Filter.Conditions!);
        // Sort is JSON text of column and direction rules, not a structured list.
        Assert.Equal("""[{"column":"Priority","direction":"desc"}]""", query.Sort);
        Assert.Equal((2, 50, "report", "g1"), (query.Page, query.Limit, query.Q, query.GroupKey));
    }

    [Fact]
    public void ListItemBuilderReplacesFiltersAndAccumulatesSort()
    {
        var builder = ListItemQueryBuilder.ForList(Guid.NewGuid());
        Assert.Null(builder.Build().Sort);

        // WhereField puts the field name into each condition, and its filter replaces the one
        // Where set. OrderBy defaults to asc, and the default logic is "and".
        builder.Where(f => f.Eq("A", 1)).WhereField("Due", f => f.Gte(1).Lte(5)).OrderBy("Due").OrderBy("Title", desc: true);
        var query = builder.Build();
        Assert.Equal("and", query.Filter!.Logic);
        Assert.Equal([new FilterCondition("Due", "gte", 1), new FilterCondition("Due", "lte", 5)], query.Filter.Conditions!);
        Assert.Equal("""[{"column":"Due","direction":"asc"},{"column":"Title","direction":"desc"}]""", query.Sort);

        // A second Where replaces the previous conditions rather than adding to them. IsEmpty
        // carries a null value.
        builder.Where(f => f.IsEmpty("B"));
        Assert.Equal([new FilterCondition("B", "isEmpty", null)], builder.Build().Filter!.Conditions!);
    }

    [Fact]
    public void LibraryFileQueryIsBuilt()
    {
        var folderId = Guid.NewGuid();
        var builder = LibraryFileQueryBuilder.ForLibrary(Guid.NewGuid())
            .InFolder(folderId)
            .Where(f => f.Contains("Name", "contract").Or().IsNotEmpty("Signed"))
            .OrderBy("Name").OrderBy("Size", desc: true)
            .Page(3).Take(20).Search("q").OpenGroup("g");
        var query = builder.Build();

        // InFolder fills ParentId.
        Assert.Equal(folderId, query.ParentId);
        Assert.Equal("or", query.Filter!.Logic);
        Assert.Equal([new FilterCondition("Name", "contains", "contract"), new FilterCondition("Signed", "isNotEmpty", null)], query.Filter.Conditions!);
        Assert.Equal("""[{"column":"Name","direction":"asc"},{"column":"Size","direction":"desc"}]""", query.Sort);
        Assert.Equal((3, 20, "q", "g"), (query.Page, query.Limit, query.Q, query.GroupKey));

        builder.WhereField("Size", f => f.Lt(100));
        // WhereField also replaces the whole earlier filter, which leaves one condition.
        Assert.Equal(new FilterCondition("Size", "lt", 100), Assert.Single(builder.Build().Filter!.Conditions!));
        Assert.Null(LibraryFileQueryBuilder.ForLibrary(Guid.NewGuid()).Build().Sort);
    }

    [Fact]
    public void FilterJsonIsParsedAndSerialized()
    {
        // Three condition shapes: column with operator, fieldId with op, and one with neither
        // column nor field id, which is dropped.
        var raw = """{"logic":"or","conditions":[{"column":"Status","operator":"eq","value":"open"},{"fieldId":"f2","op":"gt","value":3},{"value":1}]}""";

        var parsed = ViewFilterJson.Parse(raw);
        Assert.Equal("or", parsed.Logic);
        Assert.Equal(["Status:eq", "f2:gt"], parsed.Conditions!.Select(c => $"{c.Column}:{c.Operator}"));
        // Values stay JsonElements after parsing.
        Assert.Equal(3, ((JsonElement)parsed.Conditions![1].Value!).GetInt32());
        // Parse accepts a JsonElement as well as text, with the same result.
        Assert.Equal(parsed.Conditions.Count, ViewFilterJson.Parse(JsonDocument.Parse(raw).RootElement).Conditions!.Count);
        Assert.Equal("or", ViewFilterJson.ParseOverride(raw)!.Logic);

        // Serialize followed by Parse keeps each condition's column, operator and value text.
        var again = ViewFilterJson.Parse(ViewFilterJson.Serialize(parsed));
        Assert.Equal(parsed.Conditions.Select(c => (c.Column, c.Operator, c.Value?.ToString())),
            again.Conditions!.Select(c => (c.Column, c.Operator, c.Value?.ToString())));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("  ")]
    [InlineData("{not json")]
    public void BlankOrInvalidFilterIsEmptyButNoOverride(string? raw)
    {
        var filter = ViewFilterJson.Parse(raw);

        // Null, blank or malformed input gives an empty "and" filter from Parse, but ParseOverride
        // gives null, meaning there is no override.
        Assert.Equal("and", filter.Logic);
        Assert.Empty(filter.Conditions!);
        Assert.Null(ViewFilterJson.ParseOverride(raw));
    }

    [Fact]
    public void FilterConditionPrefersFieldIdAndOperator()
    {
        var filter = ViewFilterJson.Parse("""{"conditions":[{"fieldId":"f1","column":"c","operator":"ne","op":"gt"},{"fieldId":null,"column":"c"},{"column":"d"}]}""");

        // fieldId wins over column and operator wins over op, so the first condition becomes f1
        // ne. The condition with an explicit null fieldId is dropped even though it has a column.
        // A missing operator defaults to eq.
        Assert.Equal([new FilterCondition("f1", "ne", null), new FilterCondition("d", "eq", null)], filter.Conditions!);
    }

    [Fact]
    public void SortJsonIsResolved()
    {
        // A non-blank orderBy wins over sort and is trimmed. A blank orderBy falls back to sort,
        // and two blanks give null.
        Assert.Equal("[1]", QuerySortJson.Coalesce(sort: " [2] ", orderBy: " [1] "));
        Assert.Equal("[2]", QuerySortJson.Coalesce(sort: "[2]", orderBy: "  "));
        Assert.Null(QuerySortJson.Coalesce(null, ""));
        Assert.Equal("""[{"column":"a","direction":"asc"}]""", QuerySortJson.SerializeRules([new SortRule("a", "asc")]));
    }

    /// <summary>
    /// A non-empty orderBy array wins over sort and is written as given. OrderBy matches without
    /// regard to case, and a single object becomes a one-element array. An empty array falls back
    /// to the sort string. A rule with no column, or a root that is not an object, gives null.
    /// </summary>
    [Theory]
    [InlineData("""{"orderBy":[{"column":"a"}],"sort":"[{\"column\":\"b\"}]"}""", """[{"column":"a"}]""")]
    [InlineData("""{"OrderBy":{"column":"a","direction":"desc"}}""", """[{"column":"a","direction":"desc"}]""")]
    [InlineData("""{"orderBy":[],"sort":"[{\"column\":\"b\"}]"}""", """[{"column":"b"}]""")]
    [InlineData("""{"orderBy":{"direction":"asc"}}""", null)]
    [InlineData("[]", null)]
    public void SortObjectRules(string json, string? expected) =>
        Assert.Equal(expected, QuerySortJson.ResolveFromObject(JsonDocument.Parse(json).RootElement));
}
