namespace Portal.Contracts.Lists;

public static class PortalListItemStoreExtensions
{
    /// <summary>
    /// Builds a schema from the list's current field list. Each call fetches and builds anew;
    /// nothing is cached here.
    /// </summary>
    public static async Task<ListFieldSchema> GetSchemaAsync(
        this IPortalListItemStore store,
        Guid listId,
        CancellationToken ct = default)
    {
        var fields = await store.GetFieldsAsync(listId, ct).ConfigureAwait(false);
        return ListFieldSchema.FromFields(fields);
    }

    /// <summary>
    /// An unsaved item bound to the store, with no ItemRef yet; save it with CreateAsync.
    /// </summary>
    public static async Task<PortalListItem> NewListItemAsync(
        this IPortalListItemStore store,
        Guid listId,
        CancellationToken ct = default)
    {
        var schema = await store.GetSchemaAsync(listId, ct).ConfigureAwait(false);
        // An undefined element reads as an item with no reference, id or field values.
        return PortalListItem.FromJson(listId, default, schema, store);
    }
}
