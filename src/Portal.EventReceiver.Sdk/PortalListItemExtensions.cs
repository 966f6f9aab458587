/*
 * Adapts the untyped lists API to the typed item model. Each read helper wraps the API in a
 * private store, loads the list schema through it, fetches raw item data, converts it with
 * PortalJson, and builds PortalListItem objects bound to that schema and store. NewListItemAsync
 * hands item creation to the store itself. The store implements IPortalListItemStore by turning
 * the Guid list id into a string and converting each untyped API result back into a JsonElement.
 * Create, update and update-without-receivers each map onto the matching method of the lists API.
 */
using System.Text.Json;
using Portal.Contracts.Lists;

namespace Portal.EventReceiver.Sdk;

public static class PortalListItemExtensions
{
    /// <summary>
    /// A new wrapper is made on every call; it holds only the API reference.
    /// </summary>
    public static IPortalListItemStore AsListItemStore(this IReceiverListsApi lists) =>
        new ReceiverListItemStore(lists);

    /// <summary>
    /// Delegates to NewListItemAsync on a fresh store for the given list.
    /// </summary>
    public static Task<PortalListItem> NewListItemAsync(
        this IReceiverListsApi lists,
        Guid listId,
        CancellationToken ct = default) =>
        lists.AsListItemStore().NewListItemAsync(listId, ct);

    /// <summary>
    /// Fetches the schema first and then the raw item, so the item is built against the list's
    /// current fields. The itemRef string is passed to the API as the item id.
    /// </summary>
    public static async Task<PortalListItem?> GetListItemAsync(
        this IReceiverListsApi lists,
        Guid listId,
        string itemRef,
        CancellationToken ct = default)
    {
        var store = lists.AsListItemStore();
        var schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        var raw = await lists.GetItemAsync(listId.ToString(), itemRef, ct).ConfigureAwait(false);
        var item = PortalJson.ToElement(raw);
        return PortalListItem.FromJson(listId, item, schema, store);
    }

    /// <summary>
    /// Every element of the query result becomes an item that shares the one schema and store
    /// loaded above.
    /// </summary>
    public static async Task<IReadOnlyList<PortalListItem>> QueryListItemsAsync(
        this IReceiverListsApi lists,
        Guid listId,
        ListItemQuery query,
        CancellationToken ct = default)
    {
        var store = lists.AsListItemStore();
        var schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        var raw = await lists.QueryItemsAsync(listId.ToString(), query, ct).ConfigureAwait(false);
        return PortalJson.ToElementList(raw)
            .Select(i => PortalListItem.FromJson(listId, i, schema, store))
            .ToList();
    }

    /// <summary>
    /// The store through which built items reach the lists API; every method turns the Guid list id
    /// into a string and the untyped result into JSON.
    /// </summary>
    private sealed class ReceiverListItemStore : IPortalListItemStore
    {
        private readonly IReceiverListsApi _lists;

        public ReceiverListItemStore(IReceiverListsApi lists) => _lists = lists;

        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(
            Guid listId,
            CancellationToken ct = default)
        {
            var raw = await _lists.GetFieldsAsync(listId.ToString(), ct).ConfigureAwait(false);
            return PortalJson.ToElementList(raw);
        }

        /// <summary>
        /// Passes the field dictionary on unchanged and returns the created item as a JSON element.
        /// </summary>
        public async Task<JsonElement> CreateItemAsync(
            Guid listId,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
        {
            var raw = await _lists.CreateItemAsync(listId.ToString(), fieldValues, ct).ConfigureAwait(false);
            return PortalJson.ToElement(raw);
        }

        public async Task<JsonElement> UpdateItemAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
        {
            var raw = await _lists.UpdateItemAsync(
                listId.ToString(),
                itemRef,
                fieldValues,
                ct).ConfigureAwait(false);
            return PortalJson.ToElement(raw);
        }

        /// <summary>
        /// Same shape as UpdateItemAsync, but it calls the lists API's
        /// UpdateItemWithoutEventReceiversAsync.
        /// </summary>
        public async Task<JsonElement> UpdateItemWithoutEventReceiversAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
        {
            var raw = await _lists.UpdateItemWithoutEventReceiversAsync(
                listId.ToString(),
                itemRef,
                fieldValues,
                ct).ConfigureAwait(false);
            return PortalJson.ToElement(raw);
        }
    }
}
