/*
 * Wraps one library file's JSON as a change-tracking object. Loaded values sit in a snapshot,
 * writes go to a separate dirty map, and reads prefer dirty values. FromJson creates and hydrates
 * the object. UpdateAsync sends only the dirty fields to the store, clears them and re-hydrates
 * from the server's reply. Every typed getter reads through Get and converts the value with
 * PortalListFieldValues. A store must be supplied at creation or through AttachStore before
 * UpdateAsync is called.
 */
using System.Text.Json;
using Portal.Contracts.Lists;

namespace Portal.Contracts.Libraries;

/// <summary>
/// Файл библиотеки: <c>fieldValues</c> + <c>internalId</c> / <c>itemRef</c> / <c>guid</c>.
/// Доступ к произвольным полям через индексатор <c>file["OriginalID"]</c>.
/// </summary>
public sealed class PortalLibraryFile
{
    /// <summary>
    /// Server values keyed by internal name, case-insensitive, and rebuilt on every Hydrate.
    /// </summary>
    private readonly Dictionary<string, object?> _snapshot = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Pending writes, case-insensitive, so "Title" and "title" are one entry; HasChanges is true
    /// while this map is non-empty.
    /// </summary>
    private readonly Dictionary<string, object?> _dirty = new(StringComparer.OrdinalIgnoreCase);
    private IPortalLibraryFileStore? _store;
    private ListFieldSchema _schema;

    private PortalLibraryFile(Guid libraryId, ListFieldSchema schema, IPortalLibraryFileStore? store)
    {
        LibraryId = libraryId;
        _schema = schema;
        _store = store;
    }

    public Guid LibraryId { get; }

    public string FileRef { get; private set; } = "";

    public int Id { get; private set; }

    public Guid Guid { get; private set; }

    public string Name { get; private set; } = "";

    public string ItemType { get; private set; } = "";

    public ListFieldSchema Schema => _schema;

    public bool HasChanges => _dirty.Count > 0;

    public object? this[string internalName]
    {
        get => Get(internalName);
        set => Set(internalName, value);
    }

    public static PortalLibraryFile FromJson(
        Guid libraryId,
        JsonElement file,
        ListFieldSchema schema,
        IPortalLibraryFileStore? store = null)
    {
        var o = new PortalLibraryFile(libraryId, schema, store);
        o.Hydrate(file);
        return o;
    }

    public void AttachStore(IPortalLibraryFileStore store) => _store = store;

    public object? Get(string internalName)
    {
        // A dirty entry wins even when its value is null, so setting a field to null hides the
        // snapshot value; unknown names return null.
        if (_dirty.TryGetValue(internalName, out var dirty))
        {
            return dirty;
        }

        return _snapshot.TryGetValue(internalName, out var snap) ? snap : null;
    }

    public void Set(string internalName, object? value)
    {
        // Only blank names are rejected; names are not checked against the schema.
        if (string.IsNullOrWhiteSpace(internalName))
        {
            throw new ArgumentException("Имя поля не задано.", nameof(internalName));
        }

        _dirty[internalName] = value;
    }

    public string? GetString(string internalName) =>
        PortalListFieldValues.AsString(Get(internalName));

    public IReadOnlyList<string>? GetChoices(string internalName) =>
        PortalListFieldValues.AsChoiceList(Get(internalName));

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

        // Keeps the first ten characters, which is the yyyy-MM-dd part of an ISO string; shorter
        // strings come back unchanged.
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

    /// <summary>
    /// By default returns only the pending writes; with dirtyOnly false, returns snapshot values
    /// overlaid by dirty ones. Either way the result is a new dictionary.
    /// </summary>
    public Dictionary<string, object?> ToFieldValues(bool dirtyOnly = true)
    {
        if (dirtyOnly)
        {
            return new Dictionary<string, object?>(_dirty, StringComparer.OrdinalIgnoreCase);
        }

        var merged = new Dictionary<string, object?>(_snapshot, StringComparer.OrdinalIgnoreCase);
        foreach (var kv in _dirty)
        {
            merged[kv.Key] = kv.Value;
        }

        return merged;
    }

    /// <summary>Записать изменённые поля на сервер.</summary>
    public async Task UpdateAsync(CancellationToken ct = default)
    {
        var store = RequireStore();
        // FileRef is set by Hydrate; when it is empty there is no reference to address the update
        // to.
        if (string.IsNullOrEmpty(FileRef))
        {
            throw new InvalidOperationException("Файл ещё не загружен: FileRef пуст.");
        }

        if (_dirty.Count == 0)
        {
            return;
        }

        var updated = await store.UpdateFileAsync(LibraryId, FileRef, ToFieldValues(dirtyOnly: true), ct)
            .ConfigureAwait(false);
        // Dirty values are cleared only after the store call returns, so a failed update keeps
        // them for a retry. Hydrate then replaces the snapshot with the server's version.
        _dirty.Clear();
        Hydrate(updated);
    }

    private IPortalLibraryFileStore RequireStore() =>
        _store ?? throw new InvalidOperationException("Store не задан. Получайте файл через GetLibraryFileAsync или вызовите AttachStore.");

    private void Hydrate(JsonElement file)
    {
        // Accepts either the file object itself or a wrapper with a "file" object property.
        if (file.ValueKind == JsonValueKind.Object
            && file.TryGetProperty("file", out var wrapped)
            && wrapped.ValueKind == JsonValueKind.Object)
        {
            file = wrapped;
        }

        FileRef = PortalListFieldValues.GetItemRef(file);
        Id = PortalListFieldValues.GetItemNumber(file);
        Guid = PortalListFieldValues.GetItemGuid(file);
        // Name and ItemType keep their previous values when the JSON lacks them as strings;
        // ItemType accepts both snake_case and camelCase.
        Name = ReadString(file, "name") ?? Name;
        ItemType = ReadString(file, "item_type") ?? ReadString(file, "itemType") ?? ItemType;

        // The snapshot is cleared before reading, so a reply without field values leaves it empty.
        _snapshot.Clear();
        if (!PortalListFieldValues.TryGetFieldValuesObject(file, out var fv))
        {
            return;
        }

        foreach (var property in fv.EnumerateObject())
        {
            var clr = PortalListFieldValues.JsonToClr(property.Value);
            // Keys are normalised to the schema's internal name, matching first by field id and
            // then by name; unknown keys are kept as sent.
            if (_schema.TryGetFieldById(property.Name, out var fi))
            {
                _snapshot[fi.InternalName] = clr;
            }
            else if (_schema.TryGetField(property.Name, out var byName))
            {
                _snapshot[byName.InternalName] = clr;
            }
            else
            {
                _snapshot[property.Name] = clr;
            }
        }
    }

    private static string? ReadString(JsonElement el, string name) =>
        el.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;
}
