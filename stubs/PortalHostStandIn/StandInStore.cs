// Stand-in for the Portal host, which is a server program outside this project: it keeps lists and
// libraries in memory so that the SDK's typed helpers, the example and the tests can run here.
// Filters, sort and search are the host's work and are not evaluated here: a query only pages.
using System.Text.Json;
using Portal.Contracts.Errors;
using Portal.Contracts.Lists;

namespace Portal.HostStandIn;

/// <summary>
/// Lists or libraries by id, each with the fields it was set up with and its items (or files) in
/// creation order. Items come back in the shape the host sends: <c>itemRef</c>, <c>internalId</c>,
/// <c>guid</c> and <c>fieldValues</c>.
/// </summary>
public abstract class StandInStore
{
    private readonly Dictionary<Guid, Container> _containers = new();

    protected void AddContainer(Guid id, (string InternalName, string FieldType)[] fields) =>
        _containers[id] = new Container(fields
            .Select(f => PortalJson.ToElement(new { id = Guid.NewGuid().ToString(), internalName = f.InternalName, fieldType = f.FieldType }))
            .ToList());

    protected IReadOnlyList<JsonElement> Fields(string id) => Find(id).Fields;

    /// <summary>Stores the values sent under the next internal id, a new guid and an item ref.</summary>
    protected JsonElement Create(string id, object? fieldValues)
    {
        var container = Find(id);
        var entry = new Entry(container.Entries.Count + 1, Guid.NewGuid());
        container.Entries.Add(entry);
        return Merge(entry, fieldValues);
    }

    protected JsonElement Get(string id, string itemRef) => Find(id, itemRef).ToJson();

    protected JsonElement Update(string id, string itemRef, object? fieldValues) =>
        Merge(Find(id, itemRef), fieldValues);

    /// <summary>All items in order, or one page of them when a limit is given.</summary>
    protected List<JsonElement> Query(string id, int page, int? limit)
    {
        IEnumerable<Entry> entries = Find(id).Entries;
        if (limit is { } size)
        {
            entries = entries.Skip((page - 1) * size).Take(size);
        }

        return entries.Select(e => e.ToJson()).ToList();
    }

    protected static Task<object?> Result(object? value) => Task.FromResult(value);

    private static JsonElement Merge(Entry entry, object? fieldValues)
    {
        var sent = PortalJson.ToElement(fieldValues);
        if (sent.ValueKind == JsonValueKind.Object)
        {
            foreach (var property in sent.EnumerateObject())
            {
                entry.Values[property.Name] = property.Value.Clone();
            }
        }

        return entry.ToJson();
    }

    private Container Find(string id) =>
        Guid.TryParse(id, out var key) && _containers.TryGetValue(key, out var container)
            ? container
            : throw new NotFoundException($"Список или библиотека {id} не найдены");

    private Entry Find(string id, string itemRef) =>
        Find(id).Entries.FirstOrDefault(e => e.ItemRef == itemRef)
            ?? throw new NotFoundException($"Элемент {itemRef} не найден");

    private sealed record Container(List<JsonElement> Fields)
    {
        public List<Entry> Entries { get; } = new();
    }

    private sealed record Entry(int InternalId, Guid Guid)
    {
        public string ItemRef => Guid.ToString();

        public Dictionary<string, JsonElement> Values { get; } = new(StringComparer.OrdinalIgnoreCase);

        public JsonElement ToJson() =>
            PortalJson.ToElement(new { itemRef = ItemRef, internalId = InternalId, guid = Guid, fieldValues = Values });
    }
}
