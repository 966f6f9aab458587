/*
 * Group descriptor with a required id, name and type.
 */
namespace Portal.Contracts.Users;

public sealed class PortalGroupInfo
{
    public required Guid Id { get; init; }

    public required string Name { get; init; }

    public string? Description { get; init; }

    public required string GroupType { get; init; }

    /// <summary>
    /// True only when GroupType equals "domain_linked", compared case-insensitively.
    /// </summary>
    public bool IsFromDirectory =>
        string.Equals(GroupType, "domain_linked", StringComparison.OrdinalIgnoreCase);
}
