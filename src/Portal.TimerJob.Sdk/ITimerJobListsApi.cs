/*
 * Declares access to portal lists, keyed by string id. It covers list and field metadata, single
 * items, item versions, plain or queried item sets, and create, update and delete. Results are
 * untyped objects, which PortalListItemExtensions turns into typed items.
 */
using Portal.Contracts.Lists;

namespace Portal.TimerJob.Sdk;

public interface ITimerJobListsApi
{
    Task<object?> GetAsync(string listId, CancellationToken ct = default);
    Task<object?> GetFieldsAsync(string listId, CancellationToken ct = default);
    Task<object?> GetItemAsync(string listId, string itemId, CancellationToken ct = default);
    Task<object?> GetItemVersionsAsync(string listId, string itemId, CancellationToken ct = default);
    /// <summary>
    /// Reads a single version by its number, while GetItemVersionsAsync returns the version list
    /// for the item.
    /// </summary>
    Task<object?> GetItemVersionAsync(string listId, string itemId, int versionNumber, CancellationToken ct = default);
    Task<object?> GetItemsAsync(string listId, object? opts = null, CancellationToken ct = default);
    Task<object?> QueryItemsAsync(string listId, ListItemQuery query, CancellationToken ct = default);
    Task<object?> CreateItemAsync(string listId, object? fieldValues, CancellationToken ct = default);
    Task<object?> UpdateItemAsync(string listId, string itemId, object? fieldValues, CancellationToken ct = default);

    /// <summary>Updates an item without running event receivers.</summary>
    Task<object?> UpdateItemWithoutEventReceiversAsync(
        string listId,
        string itemId,
        object? fieldValues,
        CancellationToken ct = default);

    /// <summary>
    /// DeleteItemAsync returns no payload, unlike the other write methods.
    /// </summary>
    Task DeleteItemAsync(string listId, string itemId, CancellationToken ct = default);
}
