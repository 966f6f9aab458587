// Stand-in for the Portal host's lists API (see StandInStore): items kept in memory.
using Portal.Contracts.Lists;
using Portal.EventReceiver.Sdk;
using Portal.TimerJob.Sdk;
using Portal.WebService.Sdk;

namespace Portal.HostStandIn;

/// <summary>
/// The lists API that webservices, timer jobs and event receivers get, in memory. Members the SDK
/// never calls throw <see cref="NotSupportedException"/>.
/// </summary>
public sealed class StandInListsApi : StandInStore, IWebServiceListsApi, ITimerJobListsApi, IReceiverListsApi
{
    /// <summary>True when the last item update went through UpdateItemWithoutEventReceiversAsync.</summary>
    public bool LastUpdateSkippedEventReceivers { get; private set; }

    public void AddList(Guid listId, params (string InternalName, string FieldType)[] fields) =>
        AddContainer(listId, fields);

    public Task<object?> GetFieldsAsync(string listId, CancellationToken ct = default) => Result(Fields(listId));

    public Task<object?> GetItemAsync(string listId, string itemId, CancellationToken ct = default) =>
        Result(Get(listId, itemId));

    public Task<object?> QueryItemsAsync(string listId, ListItemQuery query, CancellationToken ct = default) =>
        Result(Query(listId, query.Page, query.Limit));

    public Task<object?> CreateItemAsync(string listId, object? fieldValues, CancellationToken ct = default) =>
        Result(Create(listId, fieldValues));

    public Task<object?> UpdateItemAsync(string listId, string itemId, object? fieldValues, CancellationToken ct = default)
    {
        var item = Update(listId, itemId, fieldValues);
        LastUpdateSkippedEventReceivers = false;
        return Result(item);
    }

    public Task<object?> UpdateItemWithoutEventReceiversAsync(
        string listId,
        string itemId,
        object? fieldValues,
        CancellationToken ct = default)
    {
        var item = Update(listId, itemId, fieldValues);
        LastUpdateSkippedEventReceivers = true;
        return Result(item);
    }

    public Task<object?> GetAsync(string listId, CancellationToken ct = default) => throw new NotSupportedException();

    public Task<object?> GetItemVersionsAsync(string listId, string itemId, CancellationToken ct = default) =>
        throw new NotSupportedException();

    public Task<object?> GetItemVersionAsync(string listId, string itemId, int versionNumber, CancellationToken ct = default) =>
        throw new NotSupportedException();

    public Task<object?> GetItemsAsync(string listId, object? opts = null, CancellationToken ct = default) =>
        throw new NotSupportedException();

    public Task DeleteItemAsync(string listId, string itemId, CancellationToken ct = default) =>
        throw new NotSupportedException();
}
