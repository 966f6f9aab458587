using System.Text.Json;

namespace Portal.TimerJob.Sdk;

/// <summary>
/// Context payload for timer job execution.
/// </summary>
public sealed class TimerJobContext
{
    /// <summary>
    /// The job instance identifier.
    /// </summary>
    public required Guid TimerJobId { get; init; }

    /// <summary>
    /// The logical job type (e.g. "ExampleDemoJob").
    /// </summary>
    public required string JobType { get; init; }

    /// <summary>
    /// Optional job configuration.
    /// </summary>
    public JsonElement Config { get; init; }

    /// <summary>
    /// Scheduled execution time.
    /// </summary>
    public DateTimeOffset ScheduledAt { get; init; }
}
