/*
 * Request body for declining a package, with an optional reason.
 */
namespace Portal.Contracts.Kedo;

public sealed class KedoDeclinePackageRequest
{
    public string? Reason { get; init; }
}
