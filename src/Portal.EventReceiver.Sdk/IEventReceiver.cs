/*
 * The contract each receiver implements: handle one event and return an optional result.
 */
namespace Portal.EventReceiver.Sdk;

public interface IEventReceiver
{
    Task<object?> HandleAsync(
        EventContext context,
        IReceiverApi api,
        CancellationToken cancellationToken = default);
}
