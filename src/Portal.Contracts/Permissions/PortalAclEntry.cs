namespace Portal.Contracts.Permissions;

public sealed class PortalAclEntry
{
    public required Guid Id { get; init; }

    public required string ResourceType { get; init; }

    public required Guid ResourceId { get; init; }

    public required string PrincipalType { get; init; }

    public required Guid PrincipalId { get; init; }

    public required PermissionLevel PermissionLevel { get; init; }

    public string? PrincipalName { get; init; }

    public DateTimeOffset? CreatedAt { get; init; }

    /// <summary>
    /// Derived from PermissionLevel through ToApiString, so a None entry reads as "none".
    /// </summary>
    public string PermissionLevelApi => PermissionLevel.ToApiString();
}
