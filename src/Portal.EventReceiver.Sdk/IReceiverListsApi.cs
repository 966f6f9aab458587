/*
 * Raw list access keyed by list and item id strings. It covers reading lists, fields, items and
 * item versions, querying, creating and updating. Every method returns an untyped object, which
 * PortalListItemExtensions converts to JSON elements and PortalListItem instances.
 */
using Portal.Contracts.Lists;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverListsApi
{
    Task<object?> GetAsync(string listId, CancellationToken ct = default);
    Task<object?> GetFieldsAsync(string listId, CancellationToken ct = default);
    Task<object?> GetItemAsync(string listId, string itemId, CancellationToken ct = default);
    Task<object?> GetItemVersionsAsync(string listId, string itemId, CancellationToken ct = default);
    Task<object?> GetItemVersionAsync(string listId, string itemId, int versionNumber, CancellationToken ct = default);
    Task<object?> GetItemsAsync(string listId, object? opts = null, CancellationToken ct = default);
    Task<object?> QueryItemsAsync(string listId, ListItemQuery query, CancellationToken ct = default);
    Task<object?> CreateItemAsync(string listId, object fieldValues, CancellationToken ct = default);
    Task<object?> UpdateItemAsync(
        string listId,
        string itemId,
        object fieldValues,
        CancellationToken ct = default);
    /// <summary>
    /// A second update path with the same arguments as UpdateItemAsync; ReceiverListItemStore
    /// exposes each one through its own store method.
    /// </summary>
    Task<object?> UpdateItemWithoutEventReceiversAsync(
        string listId,
        string itemId,
        object fieldValues,
        CancellationToken ct = default);
}
