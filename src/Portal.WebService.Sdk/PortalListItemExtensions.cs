using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Portal.Contracts.Lists;

namespace Portal.WebService.Sdk;

/// <summary>
/// Typed list access for webservices. These helpers adapt <see cref="IWebServiceListsApi"/> into an
/// <see cref="IPortalListItemStore"/>, fetch the list schema once, and return
/// <see cref="PortalListItem"/> proxies.
/// </summary>
public static class PortalListItemExtensions
{
    /// <summary>Adapt the webservice lists API as a typed item store.</summary>
    public static IPortalListItemStore AsListItemStore(this IWebServiceListsApi lists) => new WebServiceListItemStore(lists);

    /// <summary>Prepare an unsaved typed item bound to the webservice list API.</summary>
    public static Task<PortalListItem> NewListItemAsync(this IWebServiceListsApi lists, Guid listId, CancellationToken ct = default) =>
        lists.AsListItemStore().NewListItemAsync(listId, ct);

    /// <summary>Load one item and return it as a typed <see cref="PortalListItem"/> proxy.</summary>
    public static async Task<PortalListItem> GetListItemAsync(
        this IWebServiceListsApi lists,
        Guid listId,
        string itemRef,
        CancellationToken ct = default)
    {
        // The adapter holds nothing but the API reference, so creating one per call keeps no state
        // between calls.
        IPortalListItemStore store = AsListItemStore(lists);
        // The schema is loaded before the item and shared with the proxy, so the proxy reads the
        // item against this list's field definitions.
        ListFieldSchema schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        // GetItemAsync returns an untyped object; ToElement converts it for FromJson.
        JsonElement item = PortalJson.ToElement(await lists.GetItemAsync(listId.ToString(), itemRef, ct).ConfigureAwait(false));
        return PortalListItem.FromJson(listId, item, schema, store);
    }

    /// <summary>Query list items and return them as typed <see cref="PortalListItem"/> proxies.</summary>
    public static async Task<IReadOnlyList<PortalListItem>> QueryListItemsAsync(
        this IWebServiceListsApi lists,
        Guid listId,
        ListItemQuery query,
        CancellationToken ct = default)
    {
        IPortalListItemStore store = AsListItemStore(lists);
        ListFieldSchema schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        // The item count does not change the call count: one schema fetch plus one query.
        var payload = PortalJson.ToElementList(await lists.QueryItemsAsync(listId.ToString(), query, ct).ConfigureAwait(false));
        // ToList forces the lazy Select, so each proxy is built once and all share the same schema
        // and store.
        return payload.Select(item => PortalListItem.FromJson(listId, item, schema, store)).ToList();
    }

    /// <summary>Store adapter that drives the typed item pattern through <see cref="IWebServiceListsApi"/>.</summary>
    private sealed class WebServiceListItemStore : IPortalListItemStore
    {
        private readonly IWebServiceListsApi _lists;

        /// <summary>
        /// Every call maps a Guid list id to its string form.
        /// </summary>
        public WebServiceListItemStore(IWebServiceListsApi lists) => _lists = lists;

        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid listId, CancellationToken ct = default) =>
            PortalJson.ToElementList(await _lists.GetFieldsAsync(listId.ToString(), ct).ConfigureAwait(false));

        /// <summary>
        /// The result of the create call is converted to a JsonElement, like a loaded item.
        /// </summary>
        public async Task<JsonElement> CreateItemAsync(
            Guid listId,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default) =>
            PortalJson.ToElement(await _lists.CreateItemAsync(listId.ToString(), fieldValues, ct).ConfigureAwait(false));

        public async Task<JsonElement> UpdateItemAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default) =>
            PortalJson.ToElement(await _lists.UpdateItemAsync(listId.ToString(), itemRef, fieldValues, ct).ConfigureAwait(false));

        /// <summary>
        /// This mirrors UpdateItemAsync but routes to the call that skips event receivers. Change
        /// both mappings together.
        /// </summary>
        public async Task<JsonElement> UpdateItemWithoutEventReceiversAsync(
            Guid listId,
            string itemRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default) =>
            PortalJson.ToElement(await _lists.UpdateItemWithoutEventReceiversAsync(listId.ToString(), itemRef, fieldValues, ct).ConfigureAwait(false));
    }
}
