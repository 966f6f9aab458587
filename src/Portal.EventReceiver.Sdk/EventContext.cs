/*
 * Carries one incoming event to a receiver: its name, the raw JSON payload and details, the
 * optional acting user, and the receiver's own configuration.
 */
using System.Text.Json;

namespace Portal.EventReceiver.Sdk;

public sealed class EventContext
{
    public required string EventName { get; init; }
    public JsonElement Payload { get; init; }
    public EventUserInfo? User { get; init; }
    public JsonElement Details { get; init; }
    public JsonElement ReceiverConfig { get; init; }
}

public sealed class EventUserInfo
{
    public required Guid Id { get; init; }
    public string? Login { get; init; }
}
