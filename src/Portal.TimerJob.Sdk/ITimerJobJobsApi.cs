/*
 * Queues a further job by service key, job type and optional payload.
 */
namespace Portal.TimerJob.Sdk;

public interface ITimerJobJobsApi
{
    Task<object?> EnqueueAsync(
        string serviceKey,
        string jobType,
        object? jobPayload = null,
        CancellationToken ct = default);
}
