namespace Portal.WebService.Sdk;

/// <summary>
/// Enqueue a job to be processed by a registered job type.
/// </summary>
public interface IWebServiceJobsApi
{
    /// <summary>
    /// jobPayload may be omitted. jobType must name a registered job type.
    /// </summary>
    Task<object?> EnqueueAsync(string serviceKey, string jobType, object? jobPayload = null, CancellationToken ct = default);
}
