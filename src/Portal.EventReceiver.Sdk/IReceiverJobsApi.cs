/*
 * Queues a background job of a given type for a named service.
 */
namespace Portal.EventReceiver.Sdk;

public interface IReceiverJobsApi
{
    Task<object?> EnqueueAsync(
        string serviceKey,
        string jobType,
        object? jobPayload = null,
        CancellationToken ct = default);
}
