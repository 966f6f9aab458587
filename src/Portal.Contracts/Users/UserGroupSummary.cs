/*
 * Lightweight group reference: an id plus a name that defaults to empty.
 */
namespace Portal.Contracts.Users;

public sealed class UserGroupSummary
{
    public Guid Id { get; init; }
    public string Name { get; init; } = string.Empty;
}
