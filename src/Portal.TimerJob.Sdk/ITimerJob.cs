namespace Portal.TimerJob.Sdk;

/// <summary>
/// Contract for portal system timer jobs.
/// </summary>
public interface ITimerJob
{
    /// <summary>
    /// The job's result is returned as an untyped object, and null is allowed.
    /// </summary>
    Task<object?> ExecuteAsync(
        TimerJobContext context,
        ITimerJobApi api,
        CancellationToken cancellationToken = default);
}
