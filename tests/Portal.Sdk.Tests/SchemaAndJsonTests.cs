/*
 * Checks ListFieldSchema, which indexes field JSON by id and internal name, and PortalJson, which
 * turns CLR values into JsonElement values or lists of them.
 */
using System.Text.Json;
using Portal.Contracts.Lists;

namespace Portal.Sdk.Tests;

public class SchemaAndJsonTests
{
    private static IEnumerable<JsonElement> Fields(string json) =>
        JsonDocument.Parse(json).RootElement.EnumerateArray();

    [Fact]
    public void SchemaIsBuiltFromFields()
    {
        var schema = ListFieldSchema.FromFields(Fields("""[{"id":"f1","internalName":"Title","fieldType":"text"},{"id":"f2","internalName":"Due","fieldType":"datetime"}]"""));

        Assert.Equal(2, schema.Fields.Count);
        // Lookups by internal name and by id ignore case.
        Assert.Equal("f2", schema.GetFieldId("due"));
        Assert.Equal("datetime", schema.GetFieldType("Due"));
        Assert.Equal("Title", schema.GetInternalName("F1"));
        Assert.True(schema.TryGetFieldById("f1", out var title) && title!.InternalName == "Title");
        Assert.Null(schema.GetFieldId("Missing"));
    }

    [Fact]
    public void SchemaRules()
    {
        var schema = ListFieldSchema.FromFields(Fields("""
            [{"id":"f1","internal_name":"Snake","internalName":"Camel","field_type":"number","fieldType":"text"},
             {"id":"f2","internalName":"NoType"},
             {"internalName":"NoId"},
             {"id":"f4"},
             {"id":5,"internalName":"NumericId"}]
            """));

        // A snake_case key wins over its camelCase twin. Fields without a string id or an internal
        // name are skipped, so the numeric id 5 is skipped too.
        Assert.Equal(["Snake", "NoType"], schema.Fields.Select(f => f.InternalName));
        Assert.Equal("number", schema.GetFieldType("Snake"));
        // A field with no type is given "text".
        Assert.Equal("text", schema.GetFieldType("NoType"));
    }

    [Fact]
    public void ClrValuesBecomeJson()
    {
        // Property names are camelCase, and itemGuid is written as null because "1" is not a Guid.
        Assert.Equal("""{"itemId":"1","display":"A","itemGuid":null}""", PortalJson.ToElement(new PortalLookupValue("1", "A")).GetRawText());
        Assert.Equal(["1", "\"a\""], PortalJson.ToElementList(new object[] { 1, "a" }).Select(e => e.GetRawText()));
    }

    [Fact]
    public void JsonRules()
    {
        var array = JsonDocument.Parse("[1,2]").RootElement;

        Assert.Equal(JsonValueKind.Null, PortalJson.ToElement(null).ValueKind);
        // A JsonElement passes through unchanged.
        Assert.Equal(array, PortalJson.ToElement(array));
        // Null gives an empty list, and an array gives one element per entry.
        Assert.Empty(PortalJson.ToElementList(null));
        Assert.Equal(2, PortalJson.ToElementList(array).Count);
        // A string is one element and is not split into characters, and a lone object becomes a
        // list of one.
        Assert.Equal(["abc"], PortalJson.ToElementList("abc").Select(e => e.GetString()));
        Assert.Equal(JsonValueKind.Object, Assert.Single(PortalJson.ToElementList(new PortalLinkValue("u", null))).ValueKind);
    }
}
