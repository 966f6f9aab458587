/*
 * Kedo document-package operations for webservice handlers. A package is created from exactly one
 * file, given as a stream or as bytes. The returned Guid is the id that the forward, decline,
 * cancel and status calls take. Employer references are listed separately.
 */
using Portal.Contracts.Kedo;

namespace Portal.WebService.Sdk;

/// <summary>
/// Kedo document-package access for webservices.
/// </summary>
public interface IWebServiceKedoApi
{
    /// <summary>Create a single-document package. Returns the new package id.</summary>
    Task<Guid> CreatePackageAsync(KedoCreatePackageRequest request, Stream file, string fileName, string? contentType = null, CancellationToken ct = default);

    /// <summary>Bytes-input overload of <see cref="CreatePackageAsync(KedoCreatePackageRequest,Stream,string,string?,CancellationToken)"/>.</summary>
    Task<Guid> CreatePackageAsync(KedoCreatePackageRequest request, byte[] fileBytes, string fileName, string? contentType = null, CancellationToken ct = default);

    Task ForwardPackageAsync(Guid packageId, KedoForwardPackageRequest request, CancellationToken ct = default);

    /// <summary>
    /// The request body is optional here and in CancelPackageAsync, unlike ForwardPackageAsync,
    /// which requires one.
    /// </summary>
    Task DeclinePackageAsync(Guid packageId, KedoDeclinePackageRequest? request = null, CancellationToken ct = default);

    Task CancelPackageAsync(Guid packageId, KedoCancelPackageRequest? request = null, CancellationToken ct = default);

    /// <summary>
    /// Status comes back as a nullable string rather than a typed value, so callers must handle
    /// null.
    /// </summary>
    Task<string?> GetPackageStatusAsync(Guid packageId, CancellationToken ct = default);

    Task<IReadOnlyList<KedoEmployerRef>> ListEmployersAsync(CancellationToken ct = default);
}
