/*
 * Builds a two-way lookup between column ids and internal names from a sequence of JSON field
 * descriptors, then answers id, name and type queries from it. FromFields reads each element's
 * string properties, accepting snake_case or camelCase keys, and skips entries that lack an id or
 * an internal name. Both dictionaries hold the same FieldInfo instances and compare keys
 * case-insensitively. The getters return null when the key is absent.
 */
using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>Схема колонок списка — сопоставление internal_name.</summary>
public sealed class ListFieldSchema
{
    private readonly Dictionary<string, FieldInfo> _byName;
    private readonly Dictionary<string, FieldInfo> _byId;

    private ListFieldSchema(Dictionary<string, FieldInfo> byName, Dictionary<string, FieldInfo> byId)
    {
        _byName = byName;
        _byId = byId;
    }

    public static ListFieldSchema FromFields(IEnumerable<JsonElement> fields)
    {
        // Keys are case-insensitive, so "Status" and "status" count as the same name and the later
        // entry wins.
        var byName = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);
        var byId = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);

        foreach (var el in fields)
        {
            var id = ReadString(el, "id");
            var internalName = ReadString(el, "internal_name") ?? ReadString(el, "internalName");
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(internalName)) continue;
            // A missing or non-string type defaults to "text".
            var type = ReadString(el, "field_type") ?? ReadString(el, "fieldType") ?? "text";
            var info = new FieldInfo(id, internalName, type);
            // Duplicates overwrite earlier entries. For example, fields "a" and "b" that both have
            // internal name "status" leave only "b" in byName. byId still maps "a", so
            // GetInternalName("a") returns "status" while GetFieldId("status") returns "b".
            byName[internalName] = info;
            byId[id] = info;
        }

        return new ListFieldSchema(byName, byId);
    }

    /// <summary>
    /// Enumerates the name map, so a field displaced by a duplicate internal name is not listed.
    /// </summary>
    public IReadOnlyCollection<FieldInfo> Fields => _byName.Values;

    public bool TryGetField(string internalName, out FieldInfo? field) =>
        _byName.TryGetValue(internalName, out field);

    public bool TryGetFieldById(string fieldId, out FieldInfo? field) =>
        _byId.TryGetValue(fieldId, out field);

    public string? GetFieldId(string internalName) =>
        TryGetField(internalName, out var f) ? f!.Id : null;

    public string? GetFieldType(string internalName) =>
        TryGetField(internalName, out var f) ? f!.FieldType : null;

    public string? GetInternalName(string fieldId) =>
        TryGetFieldById(fieldId, out var f) ? f!.InternalName : null;

    private static string? ReadString(JsonElement el, string name)
    {
        // Numbers, null and other non-string values count as absent, so an element with a numeric
        // id is skipped by FromFields.
        if (!el.TryGetProperty(name, out var v) || v.ValueKind != JsonValueKind.String)
            return null;
        return v.GetString();
    }

    public sealed record FieldInfo(string Id, string InternalName, string FieldType);
}
