/*
 * Holds one list item as two case-insensitive maps: the values last loaded from host JSON and the
 * values set since then. Reads look at the set values first, and the typed getters pass the result
 * through the PortalListFieldValues converters. CreateAsync and UpdateAsync send only the set
 * values through the attached store, then clear them and reload values and ids from the store's
 * response. Saving needs a store from FromJson or AttachStore, and updating also needs an ItemRef,
 * which comes from the loaded JSON or a successful create.
 */
using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>
/// Элемент списка: <c>fieldValues</c> + <c>internalId</c> / <c>itemRef</c> / <c>guid</c>.
/// Доступ к произвольным полям через индексатор <c>item["Title"]</c>.
/// </summary>
public sealed class PortalListItem
{
    /// <summary>
    /// Keys are the schema's internal name when a JSON key matches a field id or name, otherwise
    /// the raw JSON key.
    /// </summary>
    private readonly Dictionary<string, object?> _snapshot = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Values set since the last save; a null set is kept as an entry, so it counts as a change and
    /// is sent.
    /// </summary>
    private readonly Dictionary<string, object?> _dirty = new(StringComparer.OrdinalIgnoreCase);
    private IPortalListItemStore? _store;
    /// <summary>
    /// Used only by Hydrate, to map JSON keys to internal names.
    /// </summary>
    private ListFieldSchema _schema;

    private PortalListItem(Guid listId, ListFieldSchema schema, IPortalListItemStore? store)
    {
        ListId = listId;
        _schema = schema;
        _store = store;
    }

    public Guid ListId { get; }

    public string ItemRef { get; private set; } = "";

    public int Id { get; private set; }

    public Guid Guid { get; private set; }

    public ListFieldSchema Schema => _schema;

    /// <summary>
    /// True after any Set, even one equal to the loaded value, since nothing is compared.
    /// </summary>
    public bool HasChanges => _dirty.Count > 0;

    public object? this[string internalName]
    {
        get => Get(internalName);
        set => Set(internalName, value);
    }

    /// <summary>
    /// A default JsonElement gives an empty item: ItemRef "", Id 0 and Guid.Empty.
    /// </summary>
    public static PortalListItem FromJson(
        Guid listId,
        JsonElement item,
        ListFieldSchema schema,
        IPortalListItemStore? store = null)
    {
        var o = new PortalListItem(listId, schema, store);
        o.Hydrate(item);
        return o;
    }

    /// <summary>
    /// Replaces any store already attached.
    /// </summary>
    public void AttachStore(IPortalListItemStore store) => _store = store;

    public object? Get(string internalName)
    {
        // A set value wins even when it is null, so setting null hides the loaded value.
        if (_dirty.TryGetValue(internalName, out var dirty))
        {
            return dirty;
        }

        return _snapshot.TryGetValue(internalName, out var snap) ? snap : null;
    }

    public void Set(string internalName, object? value)
    {
        if (string.IsNullOrWhiteSpace(internalName))
        {
            throw new ArgumentException("Имя поля не задано.", nameof(internalName));
        }

        // The name is not checked against the schema, and keys are case-insensitive, so "title"
        // overwrites a pending "Title".
        _dirty[internalName] = value;
    }

    public string? GetString(string internalName) =>
        PortalListFieldValues.AsString(Get(internalName));

    public IReadOnlyList<string>? GetChoices(string internalName) =>
        PortalListFieldValues.AsChoiceList(Get(internalName));

    /// <summary>
    /// Missing or non-boolean values give defaultValue; text such as "True" is parsed.
    /// </summary>
    public bool GetBoolean(string internalName, bool defaultValue = false) =>
        PortalListFieldValues.AsBoolean(Get(internalName)) ?? defaultValue;

    public bool? TryGetBoolean(string internalName) => PortalListFieldValues.AsBoolean(Get(internalName));

    public double? GetNumber(string internalName) => PortalListFieldValues.AsNumber(Get(internalName));

    public string? GetDate(string internalName)
    {
        var iso = GetString(internalName);
        if (string.IsNullOrEmpty(iso))
        {
            return null;
        }

        // Cuts the text without parsing it: "2026-12-20T17:00:00" gives "2026-12-20". A DateTime
        // set locally becomes round-trip text first, so it yields its date as well. Text under ten
        // characters comes back whole.
        return iso.Length >= 10 ? iso[..10] : iso;
    }

    public DateTime? GetDateTimeLocal(string internalName) =>
        PortalListFieldValues.ParseDateTimeLocal(GetString(internalName));

    public PortalLookupValue? GetLookup(string internalName) =>
        PortalListFieldValues.AsLookup(Get(internalName));

    public IReadOnlyList<PortalLookupValue> GetLookups(string internalName) =>
        PortalListFieldValues.AsLookupList(Get(internalName));

    public IReadOnlyList<PortalPersonValue>? GetPerson(string internalName) =>
        PortalListFieldValues.AsPersonList(Get(internalName));

    public PortalLinkValue? GetLink(string internalName) =>
        PortalListFieldValues.AsLink(Get(internalName));

    public Dictionary<string, object?> ToFieldValues(bool dirtyOnly = true)
    {
        if (dirtyOnly)
        {
            return new Dictionary<string, object?>(_dirty, StringComparer.OrdinalIgnoreCase);
        }

        // Both branches return new dictionaries; in the merged one, set values override loaded
        // ones.
        var merged = new Dictionary<string, object?>(_snapshot, StringComparer.OrdinalIgnoreCase);
        foreach (var kv in _dirty)
        {
            merged[kv.Key] = kv.Value;
        }

        return merged;
    }

    /// <summary>Создать новый элемент на сервере из заданных полей.</summary>
    public Task CreateAsync(CancellationToken ct = default) =>
        SaveAsync(requireItemRef: false, (store, values) => store.CreateItemAsync(ListId, values, ct));

    /// <summary>Записать изменённые поля на сервер.</summary>
    public Task UpdateAsync(CancellationToken ct = default) =>
        SaveAsync(requireItemRef: true, (store, values) => store.UpdateItemAsync(ListId, ItemRef, values, ct));

    /// <summary>Записать изменённые поля без запуска обработчиков событий списка.</summary>
    public Task UpdateWithoutEventReceiversAsync(CancellationToken ct = default) =>
        SaveAsync(requireItemRef: true, (store, values) => store.UpdateItemWithoutEventReceiversAsync(ListId, ItemRef, values, ct));

    private async Task SaveAsync(
        bool requireItemRef,
        Func<IPortalListItemStore, Dictionary<string, object?>, Task<JsonElement>> save)
    {
        // Store and ItemRef are checked before the no-change return, so a detached or unsaved item
        // throws on update even with nothing to save. A create is sent even with no fields set.
        var store = RequireStore();
        if (requireItemRef && string.IsNullOrEmpty(ItemRef))
        {
            throw new InvalidOperationException("Элемент ещё не создан: ItemRef пуст.");
        }

        // An update with no changes makes no store call, so the item keeps its current values.
        if (requireItemRef && _dirty.Count == 0)
        {
            return;
        }

        // If the store call throws, the set values are kept, so a retry sends them again.
        var saved = await save(store, ToFieldValues(dirtyOnly: true)).ConfigureAwait(false);
        // Cleared before Hydrate, so the reloaded item has no pending changes.
        _dirty.Clear();
        // Reloads from the response, so the snapshot holds the values the server returned,
        // including the ItemRef of a created item.
        Hydrate(saved);
    }

    private IPortalListItemStore RequireStore() =>
        _store ?? throw new InvalidOperationException("Store не задан. Получайте элемент через GetListItemAsync или NewListItemAsync или вызовите AttachStore.");

    /// <summary>
    /// Overwrites ItemRef, Id and Guid on each call; a response without them resets them to "", 0
    /// and Guid.Empty.
    /// </summary>
    private void Hydrate(JsonElement item)
    {
        // Accepts either the bare item object or one wrapped as {"item": {...}}.
        if (item.ValueKind == JsonValueKind.Object
            && item.TryGetProperty("item", out var wrapped)
            && wrapped.ValueKind == JsonValueKind.Object)
        {
            item = wrapped;
        }

        ItemRef = PortalListFieldValues.GetItemRef(item);
        Id = PortalListFieldValues.GetItemNumber(item);
        Guid = PortalListFieldValues.GetItemGuid(item);

        // Cleared first, so fields missing from the response are dropped rather than kept stale.
        _snapshot.Clear();
        if (!PortalListFieldValues.TryGetFieldValuesObject(item, out var fv))
        {
            return;
        }

        foreach (var property in fv.EnumerateObject())
        {
            var clr = PortalListFieldValues.JsonToClr(property.Value);
            // Looks up the key by field id first, then by name; when neither matches, the raw key
            // is kept.
            if (_schema.TryGetFieldById(property.Name, out var fi))
            {
                _snapshot[fi!.InternalName] = clr;
            }
            else if (_schema.TryGetField(property.Name, out var byName))
            {
                _snapshot[byName!.InternalName] = clr;
            }
            else
            {
                _snapshot[property.Name] = clr;
            }
        }
    }
}
