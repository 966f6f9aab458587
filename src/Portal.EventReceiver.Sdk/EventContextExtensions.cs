/*
 * Reads list and library identifiers out of an event's Details JSON and turns them into typed list
 * items or library files. There are two routes. The fetch methods read an id and an item or file
 * reference and ask the API for the current record. The snapshot methods build the object from the
 * JSON embedded in Details and fetch only the field schema. The readers return null or false
 * instead of throwing when Details is not an object or a property is missing or has the wrong
 * type; here, only a null API argument throws.
 */
using System.Text.Json;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;

namespace Portal.EventReceiver.Sdk;

public static class EventContextExtensions
{
    /// <summary>
    /// The prefix test ignores case, so "ListItem.Updated" and "listitem.created" both match, and
    /// the trailing dot keeps a name such as "listItems" from matching.
    /// </summary>
    public static bool IsListItemEvent(this EventContext context) =>
        context.EventName.StartsWith("listItem.", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Only a string property that parses as a GUID counts; a JSON number, a malformed string or a
    /// missing listId all give null.
    /// </summary>
    public static Guid? GetListId(this EventContext context)
    {
        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        if (!context.Details.TryGetProperty("listId", out var id))
        {
            return null;
        }

        return id.ValueKind == JsonValueKind.String && Guid.TryParse(id.GetString(), out var value)
            ? value
            : null;
    }

    /// <summary>
    /// Takes the reference from the first source that gives non-blank text: the reference
    /// PortalListFieldValues.GetItemRef finds in the embedded item object, then Details.itemId,
    /// then Details.guid. For example, Details {"itemId": 42} with no item object gives "42".
    /// </summary>
    public static string? GetItemRef(this EventContext context)
    {
        if (TryGetItemJson(context, out var item))
        {
            var itemRef = PortalListFieldValues.GetItemRef(item);
            if (!string.IsNullOrWhiteSpace(itemRef))
            {
                return itemRef;
            }
        }

        // Checked again because the item branch above falls through when there is no item object,
        // and TryGetProperty throws when Details is not an object.
        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        if (context.Details.TryGetProperty("itemId", out var itemId)
            && itemId.ValueKind is JsonValueKind.String or JsonValueKind.Number)
        {
            // A number keeps its raw JSON text, so 42 becomes "42" and 1.50 stays "1.50" instead
            // of being reformatted.
            var value = itemId.ValueKind == JsonValueKind.Number
                ? itemId.GetRawText()
                : itemId.GetString();
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
        }

        // Last fallback: a string guid is returned as written, with no check that it parses as a
        // GUID.
        if (context.Details.TryGetProperty("guid", out var guid)
            && guid.ValueKind == JsonValueKind.String)
        {
            var guidValue = guid.GetString();
            if (!string.IsNullOrWhiteSpace(guidValue))
            {
                return guidValue;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true only when Details is an object whose item property is also an object. On false,
    /// item may still hold a non-object value, so read it only on true.
    /// </summary>
    public static bool TryGetItemJson(this EventContext context, out JsonElement item)
    {
        item = default;
        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return false;
        }

        return context.Details.TryGetProperty("item", out item)
            && item.ValueKind == JsonValueKind.Object;
    }

    /// <summary>
    /// Overload that forwards to the lists part of the receiver API.
    /// </summary>
    public static async Task<PortalListItem?> GetListItemAsync(
        this EventContext context,
        IReceiverApi api,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(api);
        return await GetListItemAsync(context, api.Lists, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Asks the API for the current state of the item instead of using the copy inside the event.
    /// Returns null without any call when the list id or the item reference cannot be read.
    /// </summary>
    public static async Task<PortalListItem?> GetListItemAsync(
        this EventContext context,
        IReceiverListsApi lists,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(lists);

        var listId = context.GetListId();
        var itemRef = context.GetItemRef();
        if (listId is null || string.IsNullOrWhiteSpace(itemRef))
        {
            return null;
        }

        return await lists.GetListItemAsync(listId.Value, itemRef, ct).ConfigureAwait(false);
    }

    public static async Task<PortalListItem?> GetListItemSnapshotAsync(
        this EventContext context,
        IReceiverApi api,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(api);
        return await GetListItemSnapshotAsync(context, api.Lists, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds the item from the JSON carried in the event, so it shows the state at event time;
    /// only the list schema is fetched. It needs the embedded item object and ignores itemId and
    /// guid.
    /// </summary>
    public static async Task<PortalListItem?> GetListItemSnapshotAsync(
        this EventContext context,
        IReceiverListsApi lists,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(lists);

        var listId = context.GetListId();
        if (listId is null || !context.TryGetItemJson(out var itemJson))
        {
            return null;
        }

        // The same store serves the schema lookup and is also passed into the item that is built.
        var store = lists.AsListItemStore();
        var schema = await store.GetSchemaAsync(listId.Value, ct).ConfigureAwait(false);
        return PortalListItem.FromJson(listId.Value, itemJson, schema, store);
    }

    /// <summary>
    /// Same prefix rule as IsListItemEvent, with "file." as the prefix.
    /// </summary>
    public static bool IsLibraryFileEvent(this EventContext context) =>
        context.EventName.StartsWith("file.", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Same rules as GetListId, applied to the libraryId property.
    /// </summary>
    public static Guid? GetLibraryId(this EventContext context)
    {
        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        if (!context.Details.TryGetProperty("libraryId", out var id))
        {
            return null;
        }

        return id.ValueKind == JsonValueKind.String && Guid.TryParse(id.GetString(), out var value)
            ? value
            : null;
    }

    /// <summary>
    /// Same fallback order as GetItemRef, using the file object, then fileId, then guid. The file
    /// object's reference is read with the list helper PortalListFieldValues.GetItemRef.
    /// </summary>
    public static string? GetFileRef(this EventContext context)
    {
        if (TryGetFileJson(context, out var file))
        {
            var fileRef = PortalListFieldValues.GetItemRef(file);
            if (!string.IsNullOrWhiteSpace(fileRef))
            {
                return fileRef;
            }
        }

        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        if (context.Details.TryGetProperty("fileId", out var fileId)
            && fileId.ValueKind is JsonValueKind.String or JsonValueKind.Number)
        {
            var value = fileId.ValueKind == JsonValueKind.Number
                ? fileId.GetRawText()
                : fileId.GetString();
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
        }

        if (context.Details.TryGetProperty("guid", out var guid)
            && guid.ValueKind == JsonValueKind.String)
        {
            var guidValue = guid.GetString();
            if (!string.IsNullOrWhiteSpace(guidValue))
            {
                return guidValue;
            }
        }

        return null;
    }

    /// <summary>
    /// Same contract as TryGetItemJson, applied to the file property.
    /// </summary>
    public static bool TryGetFileJson(this EventContext context, out JsonElement file)
    {
        file = default;
        if (context.Details.ValueKind != JsonValueKind.Object)
        {
            return false;
        }

        return context.Details.TryGetProperty("file", out file)
            && file.ValueKind == JsonValueKind.Object;
    }

    public static async Task<PortalLibraryFile?> GetLibraryFileAsync(
        this EventContext context,
        IReceiverApi api,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(api);
        return await GetLibraryFileAsync(context, api.Libraries, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Fetches the current file from the API. Returns null with no call when the library id or the
    /// file reference is missing.
    /// </summary>
    public static async Task<PortalLibraryFile?> GetLibraryFileAsync(
        this EventContext context,
        IReceiverLibrariesApi libraries,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(libraries);

        var libraryId = context.GetLibraryId();
        var fileRef = context.GetFileRef();
        if (libraryId is null || string.IsNullOrWhiteSpace(fileRef))
        {
            return null;
        }

        return await libraries.GetLibraryFileAsync(libraryId.Value, fileRef, ct).ConfigureAwait(false);
    }

    public static async Task<PortalLibraryFile?> GetLibraryFileSnapshotAsync(
        this EventContext context,
        IReceiverApi api,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(api);
        return await GetLibraryFileSnapshotAsync(context, api.Libraries, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds the file from the JSON embedded in the event; only the library schema is fetched.
    /// </summary>
    public static async Task<PortalLibraryFile?> GetLibraryFileSnapshotAsync(
        this EventContext context,
        IReceiverLibrariesApi libraries,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(libraries);

        var libraryId = context.GetLibraryId();
        if (libraryId is null || !context.TryGetFileJson(out var fileJson))
        {
            return null;
        }

        var store = libraries.AsLibraryFileStore();
        var schema = await store.GetSchemaAsync(libraryId.Value, ct).ConfigureAwait(false);
        return PortalLibraryFile.FromJson(libraryId.Value, fileJson, schema, store);
    }
}
