using System.Globalization;
using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>
/// Reads list items and library files as the host sends them (<c>fieldValues</c> +
/// <c>internalId</c> / <c>itemRef</c> / <c>guid</c>) and converts single field values to typed ones.
/// Every reader gives null, an empty value or a default instead of throwing when a value is missing
/// or of another kind; snake_case names are read before camelCase ones.
/// </summary>
public static class PortalListFieldValues
{
    /// <summary>An empty string when absent, so a reference is never null.</summary>
    public static string GetItemRef(JsonElement item) =>
        TryGetProperty(item, "item_ref", "itemRef", out var v) && v.ValueKind == JsonValueKind.String
            ? v.GetString() ?? ""
            : "";

    /// <summary>0 when absent or not a whole number.</summary>
    public static int GetItemNumber(JsonElement item) =>
        TryGetProperty(item, "internal_id", "internalId", out var v)
        && v.ValueKind == JsonValueKind.Number
        && v.TryGetInt32(out var number)
            ? number
            : 0;

    /// <summary><see cref="Guid.Empty"/> when absent or not a Guid.</summary>
    public static Guid GetItemGuid(JsonElement item) =>
        TryGetProperty(item, "guid", "guid", out var v)
        && v.ValueKind == JsonValueKind.String
        && Guid.TryParse(v.GetString(), out var guid)
            ? guid
            : Guid.Empty;

    public static bool TryGetFieldValuesObject(JsonElement item, out JsonElement fieldValues) =>
        TryGetProperty(item, "field_values", "fieldValues", out fieldValues)
        && fieldValues.ValueKind == JsonValueKind.Object;

    /// <summary>
    /// Copies one JSON value into plain CLR data that outlives its document: a string, a long or a
    /// double, a bool, null, a list for an array and a case-insensitive dictionary for an object.
    /// </summary>
    public static object? JsonToClr(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String => value.GetString(),
        JsonValueKind.Number => value.TryGetInt64(out var whole) ? (object)whole : value.GetDouble(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        JsonValueKind.Array => value.EnumerateArray().Select(JsonToClr).ToList(),
        JsonValueKind.Object => value.EnumerateObject()
            .ToDictionary(p => p.Name, p => JsonToClr(p.Value), StringComparer.OrdinalIgnoreCase),
        _ => null,
    };

    /// <summary>
    /// Numbers and bools as invariant text, a <see cref="DateTime"/> as ISO 8601 (round-trip).
    /// </summary>
    public static string? AsString(object? value) => value switch
    {
        string s => s,
        bool b => b ? "true" : "false",
        DateTime dt => dt.ToString("o", CultureInfo.InvariantCulture),
        IFormattable f when IsNumber(value) => f.ToString(null, CultureInfo.InvariantCulture),
        _ => null,
    };

    /// <summary>A single string becomes a one-entry list; entries that are not text are skipped.</summary>
    public static IReadOnlyList<string>? AsChoiceList(object? value) => value switch
    {
        string s => [s],
        IEnumerable<object?> list => list.Select(AsString).OfType<string>().ToList(),
        _ => null,
    };

    public static bool? AsBoolean(object? value) => value switch
    {
        bool b => b,
        string s when bool.TryParse(s, out var parsed) => parsed,
        _ => null,
    };

    public static double? AsNumber(object? value) => value switch
    {
        string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) => parsed,
        _ when IsNumber(value) => Convert.ToDouble(value, CultureInfo.InvariantCulture),
        _ => null,
    };

    /// <summary>
    /// A value with an offset or <c>Z</c> is converted to local time; one without is taken as
    /// written. Blank or unparseable text gives null.
    /// </summary>
    public static DateTime? ParseDateTimeLocal(string? iso) =>
        !string.IsNullOrWhiteSpace(iso)
        && DateTime.TryParse(iso, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var value)
            ? value
            : null;

    public static PortalLookupValue? AsLookup(object? value) => AsRecord(value, ReadLookup);

    /// <summary>Never null: no value, or one of another kind, gives an empty list.</summary>
    public static IReadOnlyList<PortalLookupValue> AsLookupList(object? value) =>
        AsRecordList(value, ReadLookup) ?? [];

    public static IReadOnlyList<PortalPersonValue>? AsPersonList(object? value) =>
        AsRecordList(value, ReadPerson);

    public static PortalLinkValue? AsLink(object? value) => AsRecord(value, ReadLink);

    private static PortalLookupValue ReadLookup(IReadOnlyDictionary<string, object?> map) =>
        new(Read(map, "item_id", "itemId"), Read(map, "display", "display"));

    private static PortalPersonValue ReadPerson(IReadOnlyDictionary<string, object?> map) =>
        new(Read(map, "principal_type", "principalType"), Read(map, "id", "id"), Read(map, "display", "display"));

    private static PortalLinkValue ReadLink(IReadOnlyDictionary<string, object?> map) =>
        new(Read(map, "url", "url"), Read(map, "description", "description"));

    /// <summary>The record itself, one read from an object, or the first of a list.</summary>
    private static T? AsRecord<T>(object? value, Func<IReadOnlyDictionary<string, object?>, T> read)
        where T : class => value switch
    {
        T record => record,
        IReadOnlyDictionary<string, object?> map => read(map),
        IEnumerable<object?> list => list.Select(x => AsRecord(x, read)).FirstOrDefault(),
        _ => null,
    };

    /// <summary>Every record of a list, or a single one as a one-entry list.</summary>
    private static IReadOnlyList<T>? AsRecordList<T>(object? value, Func<IReadOnlyDictionary<string, object?>, T> read)
        where T : class => value switch
    {
        IEnumerable<object?> list => list.Select(x => AsRecord(x, read)).OfType<T>().ToList(),
        _ => AsRecord(value, read) is { } record ? [record] : null,
    };

    private static string? Read(IReadOnlyDictionary<string, object?> map, string snakeName, string camelName) =>
        AsString(map.GetValueOrDefault(snakeName)) ?? AsString(map.GetValueOrDefault(camelName));

    private static bool IsNumber(object? value) =>
        value is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;

    private static bool TryGetProperty(JsonElement el, string snakeName, string camelName, out JsonElement value)
    {
        value = default;
        return el.ValueKind == JsonValueKind.Object
            && (el.TryGetProperty(snakeName, out value) || el.TryGetProperty(camelName, out value));
    }
}
