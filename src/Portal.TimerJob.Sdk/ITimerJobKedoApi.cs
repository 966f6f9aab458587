/*
 * Declares the Kedo package operations for timer jobs. A job can create a package with an attached
 * file, then forward, decline or cancel an existing package by its Guid. It can also read a
 * package's status as a string and list the employers.
 */
using Portal.Contracts.Kedo;

namespace Portal.TimerJob.Sdk;

public interface ITimerJobKedoApi
{
    Task<Guid> CreatePackageAsync(
        KedoCreatePackageRequest request,
        Stream file,
        string fileName,
        string? contentType = null,
        CancellationToken ct = default);

    /// <summary>
    /// Works like the stream overload, but takes the file content as a byte array.
    /// </summary>
    Task<Guid> CreatePackageAsync(
        KedoCreatePackageRequest request,
        byte[] fileBytes,
        string fileName,
        string? contentType = null,
        CancellationToken ct = default);

    Task ForwardPackageAsync(
        Guid packageId,
        KedoForwardPackageRequest request,
        CancellationToken ct = default);

    Task DeclinePackageAsync(
        Guid packageId,
        KedoDeclinePackageRequest? request = null,
        CancellationToken ct = default);

    Task CancelPackageAsync(
        Guid packageId,
        KedoCancelPackageRequest? request = null,
        CancellationToken ct = default);

    Task<string> GetPackageStatusAsync(Guid packageId, CancellationToken ct = default);

    Task<IReadOnlyList<KedoEmployerRef>> ListEmployersAsync(CancellationToken ct = default);
}
