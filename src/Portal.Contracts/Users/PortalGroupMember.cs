/*
 * Minimal member entry: Login is required, DisplayName is optional.
 */
namespace Portal.Contracts.Users;

public sealed class PortalGroupMember
{
    public required Guid Id { get; init; }

    public required string Login { get; init; }

    public string? DisplayName { get; init; }
}
