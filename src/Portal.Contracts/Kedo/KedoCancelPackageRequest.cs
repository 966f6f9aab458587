/*
 * Request body for cancelling a package, with an optional reason.
 */
namespace Portal.Contracts.Kedo;

public sealed class KedoCancelPackageRequest
{
    public string? Reason { get; init; }
}
