using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>Parses and serializes structured filter JSON.</summary>
public static class ViewFilterJson
{
    /// <summary>Parse a filter JSON string (may be null); empty or invalid input gives an empty filter.</summary>
    public static ViewFilter Parse(string? raw)
    {
        // Blank or malformed input yields an empty "and" filter, unlike ParseOverride, which
        // returns null so the view default applies.
        if (string.IsNullOrWhiteSpace(raw)) return new ViewFilter();
        try
        {
            var root = JsonSerializer.Deserialize<JsonElement>(raw);
            return Parse(root);
        }
        catch
        {
            return new ViewFilter();
        }
    }

    /// <summary>Parse a structured filter object (e.g. UI preview payload or nested <c>filter</c>).</summary>
    public static ViewFilter Parse(JsonElement filterEl)
    {
        if (filterEl.ValueKind != JsonValueKind.Object)
            return new ViewFilter();

        // Only the exact string "or" selects or-logic. "OR" or a missing logic gives "and".
        var logic = TryGetProperty(filterEl, "logic", out var l) && l.GetString() == "or" ? "or" : "and";
        // A condition without a column name is dropped on its own instead of rejecting the whole
        // filter.
        var conditions = TryGetProperty(filterEl, "conditions", out var c) && c.ValueKind == JsonValueKind.Array
            ? c.EnumerateArray().Select(ParseCondition).Where(x => x is not null).Cast<FilterCondition>().ToList()
            : [];

        return new ViewFilter(logic, conditions);
    }

    /// <summary>
    /// Parses a request filter override. Null, empty or invalid input → null (use view default).
    /// </summary>
    public static ViewFilter? ParseOverride(string? raw)
    {
        if (string.IsNullOrWhiteSpace(raw)) return null;
        try
        {
            var root = JsonSerializer.Deserialize<JsonElement>(raw);
            return Parse(root);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Serialize <see cref="ViewFilter"/> to camelCase JSON.</summary>
    public static string Serialize(ViewFilter filter)
        => JsonSerializer.Serialize(filter, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase });

    private static FilterCondition? ParseCondition(JsonElement cond)
    {
        // A present fieldId decides even when it is null or empty, so column is then ignored and
        // the condition is dropped.
        var colName = TryGetProperty(cond, "fieldId", out var f) ? f.GetString()
            : TryGetProperty(cond, "column", out var c) ? c.GetString()
            : null;
        if (string.IsNullOrEmpty(colName)) return null;

        // Prefer "operator", then "op".
        var op = TryGetProperty(cond, "operator", out var o) ? o.GetString() ?? "eq"
               : TryGetProperty(cond, "op",       out var op2) ? op2.GetString() ?? "eq"
               : "eq";

        // A missing value leaves val as default (Undefined) and maps to null. A JSON null stays a
        // JsonElement of kind Null.
        TryGetProperty(cond, "value", out var val);
        object? value = val.ValueKind == JsonValueKind.Undefined ? null : val;

        return new FilterCondition(colName, op, value);
    }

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
