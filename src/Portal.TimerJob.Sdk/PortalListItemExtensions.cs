/*
 * Turns the untyped timer job lists API into typed PortalListItem objects. Each read builds an
 * adapter store and loads the list schema through it. It then converts the raw item JSON and binds
 * it to that schema and store. The adapter maps create and update calls back onto the API: it
 * passes Guid list ids as strings and hands field dictionaries through as the untyped field
 * values.
 */
using System.Text.Json;
using Portal.Contracts.Lists;

namespace Portal.TimerJob.Sdk;

public static class PortalListItemExtensions
{
    public static IPortalListItemStore AsListItemStore(this ITimerJobListsApi lists)
        => new TimerJobListItemStore(lists);

    /// <summary>
    /// Forwards to the store's NewListItemAsync on a fresh adapter for this API.
    /// </summary>
    public static Task<PortalListItem> NewListItemAsync(
        this ITimerJobListsApi lists,
        Guid listId,
        CancellationToken ct = default)
        => lists.AsListItemStore().NewListItemAsync(listId, ct);

    public static async Task<PortalListItem> GetListItemAsync(
        this ITimerJobListsApi lists,
        Guid listId,
        string itemRef,
        CancellationToken ct = default)
    {
        var store = lists.AsListItemStore();
        // The schema comes first, so that FromJson can bind the item's raw fields to it. itemRef
        // is passed unchanged, while listId becomes its Guid string in lowercase hyphenated form.
        var schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        var item = PortalJson.ToElement(await lists.GetItemAsync(listId.ToString(), itemRef, ct).ConfigureAwait(false));
        return PortalListItem.FromJson(listId, item, schema, store);
    }

    public static async Task<IReadOnlyList<PortalListItem>> QueryListItemsAsync(
        this ITimerJobListsApi lists,
        Guid listId,
        ListItemQuery query,
        CancellationToken ct = default)
    {
        var store = lists.AsListItemStore();
        var schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        var items = PortalJson.ToElementList(await lists.QueryItemsAsync(listId.ToString(), query, ct).ConfigureAwait(false));
        // One schema serves all the returned items. ToList maps them at once, and a query with no
        // matches gives an empty list.
        return items.Select(i => PortalListItem.FromJson(listId, i, schema, store)).ToList();
    }

    private sealed class TimerJobListItemStore : IPortalListItemStore
    {
        private readonly ITimerJobListsApi _lists;

        public TimerJobListItemStore(ITimerJobListsApi lists) => _lists = lists;

        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid listId, CancellationToken ct = default)
            => PortalJson.ToElementList(await _lists.GetFieldsAsync(listId.ToString(), ct).ConfigureAwait(false));

        public async Task<JsonElement> CreateItemAsync(
            Guid listId,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
            => PortalJson.ToElement(await _lists.CreateItemAsync(listId.ToString(), fieldValues, ct).ConfigureAwait(false));

        public async Task<JsonElement> UpdateItemAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
            => PortalJson.ToElement(await _lists.UpdateItemAsync(listId.ToString(), itemRef, fieldValues, ct).ConfigureAwait(false));

        /// <summary>
        /// This stays on its own API call, so writes meant to skip event receivers never fall back
        /// to UpdateItemAsync.
        /// </summary>
        public async Task<JsonElement> UpdateItemWithoutEventReceiversAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
            => PortalJson.ToElement(await _lists.UpdateItemWithoutEventReceiversAsync(listId.ToString(), itemRef, fieldValues, ct).ConfigureAwait(false));
    }
}
