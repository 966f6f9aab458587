/*
 * Request body for creating a package: title, document and action kinds, routing mode, recipient
 * user ids and step numbers, deadline, and employer options.
 */
namespace Portal.Contracts.Kedo;

public sealed class KedoCreatePackageRequest
{
    public string? Title { get; init; }

    public string? DocKind { get; init; }

    public string? ActionKind { get; init; }

    public string? RoutingMode { get; init; }

    public Guid[]? RecipientUserIds { get; init; }

    public int[]? RecipientSteps { get; init; }

    public DateTime? DeadlineAt { get; init; }

    public Guid? EmployerId { get; init; }

    public bool RequireEmployer { get; init; }
}
