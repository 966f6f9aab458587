/*
 * Package operations under the Kedo name. A package is created from an uploaded file, given as a
 * stream or a byte array with a name and an optional content type, and the call returns its Guid.
 * That id is then used to forward, decline or cancel the package or to read its status as text;
 * decline and cancel take an optional request. Employer references can also be listed.
 */
using Portal.Contracts.Kedo;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverKedoApi
{
    Task<Guid> CreatePackageAsync(
        KedoCreatePackageRequest request,
        Stream file,
        string fileName,
        string? contentType = null,
        CancellationToken ct = default);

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

    Task<string?> GetPackageStatusAsync(Guid packageId, CancellationToken ct = default);

    Task<IReadOnlyList<KedoEmployerRef>> ListEmployersAsync(CancellationToken ct = default);
}
