using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>Parses list query sort JSON: <c>orderBy</c> / <c>sort</c> as string, array or single-rule object.</summary>
public static class QuerySortJson
{
    /// <param name="sort">Raw <c>data.sort</c> JSON.</param>
    /// <param name="orderBy">Raw <c>data.orderBy</c> JSON.</param>
    /// <returns>Non-empty <c>orderBy</c> JSON, then non-empty <c>sort</c> JSON; otherwise null.</returns>
    public static string? Coalesce(string? sort, string? orderBy)
    {
        // orderBy wins over sort. Whitespace-only counts as absent, and the chosen value is
        // trimmed.
        if (!string.IsNullOrWhiteSpace(orderBy)) return orderBy.Trim();
        if (!string.IsNullOrWhiteSpace(sort)) return sort.Trim();
        return null;
    }

    /// <summary>Resolves a list <c>data.query</c> object to raw JSON for list handlers: prefer <c>orderBy</c>, then <c>sort</c> (each may be a string, an array, or a single-rule object).</summary>
    public static string? ResolveFromObject(JsonElement el)
    {
        if (el.ValueKind != JsonValueKind.Object) return null;
        if (TryGetProperty(el, "orderBy", out var ob))
        {
            // An orderBy that yields nothing usable, such as an empty array or a blank string,
            // falls through to sort.
            var parsed = ParseElement(ob);
            if (parsed is not null) return parsed;
        }
        if (TryGetProperty(el, "sort", out var s)) return ParseElement(s);
        return null;
    }

    /// <summary>Serializes sort rules as <c>[{&quot;column&quot;,&quot;direction&quot;}]</c>.</summary>
    public static string SerializeRules(IReadOnlyList<SortRule> rules)
        => JsonSerializer.Serialize(rules.Select(r => new { column = r.Column, direction = r.Direction }));

    /// <summary>
    /// A lone rule object is wrapped in a one-element array, e.g. {"column":"name"} becomes
    /// [{"column":"name"}]. Array elements pass through unchecked, and strings are not trimmed.
    /// </summary>
    private static string? ParseElement(JsonElement el) => el.ValueKind switch
    {
        JsonValueKind.String => string.IsNullOrWhiteSpace(el.GetString()) ? null : el.GetString(),
        JsonValueKind.Array when el.GetArrayLength() > 0 => el.GetRawText(),
        JsonValueKind.Object when HasColumn(el) => "[" + el.GetRawText() + "]",
        _ => null,
    };

    private static bool HasColumn(JsonElement el)
        => TryGetProperty(el, "column", out var col) && col.ValueKind == JsonValueKind.String
            && !string.IsNullOrWhiteSpace(col.GetString());

    /// <summary>
    /// Matches the exact camelCase name, then the first-letter-uppercased form ("orderBy", then
    /// "OrderBy"). Other casings are not found.
    /// </summary>
    private static bool TryGetProperty(JsonElement json, string camelName, out JsonElement value)
    {
        if (json.TryGetProperty(camelName, out value))
            return true;
        if (camelName.Length == 0)
            return false;
        var pascalName = char.ToUpperInvariant(camelName[0]) + camelName[1..];
        return json.TryGetProperty(pascalName, out value);
    }
}
