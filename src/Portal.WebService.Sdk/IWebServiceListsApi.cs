using Portal.Contracts.Lists;

namespace Portal.WebService.Sdk;

/// <summary>
/// List facade that webservices use. Permission management is on a separate interface
/// (<see cref="IWebServicePermissionsApi"/>).
/// </summary>
public interface IWebServiceListsApi
{
    // ─── Definitions ──────────────────────────────────────────────────────
    /// <summary>Get one list envelope by id.</summary>
    Task<object?> GetAsync(string listId, CancellationToken ct = default);

    /// <summary>Get the field definitions of a list.</summary>
    Task<object?> GetFieldsAsync(string listId, CancellationToken ct = default);

    // ─── Items (read) ─────────────────────────────────────────────────────

    /// <summary>Load one item.</summary>
    Task<object?> GetItemAsync(string listId, string itemId, CancellationToken ct = default);

    /// <summary>Return the version chain for one item.</summary>
    Task<object?> GetItemVersionsAsync(string listId, string itemId, CancellationToken ct = default);

    /// <summary>Return one item version by version number.</summary>
    Task<object?> GetItemVersionAsync(string listId, string itemId, int versionNumber, CancellationToken ct = default);

    /// <summary>List items, optionally with opts. For filtering use <see cref="QueryItemsAsync"/>.</summary>
    Task<object?> GetItemsAsync(string listId, object? opts = null, CancellationToken ct = default);

    /// <summary>Search items via the <see cref="ListItemQuery"/> contract.</summary>
    Task<object?> QueryItemsAsync(string listId, ListItemQuery query, CancellationToken ct = default);

    // ─── Items (write) ────────────────────────────────────────────────────

    /// <summary>Create one item from <paramref name="fieldValues"/>.</summary>
    Task<object?> CreateItemAsync(string listId, object fieldValues, CancellationToken ct = default);

    /// <summary>Update one item.</summary>
    Task<object?> UpdateItemAsync(string listId, string itemId, object fieldValues, CancellationToken ct = default);

    /// <summary>Update one item without firing event receivers.</summary>
    Task<object?> UpdateItemWithoutEventReceiversAsync(string listId, string itemId, object fieldValues, CancellationToken ct = default);

    /// <summary>Delete one item.</summary>
    Task DeleteItemAsync(string listId, string itemId, CancellationToken ct = default);
}
