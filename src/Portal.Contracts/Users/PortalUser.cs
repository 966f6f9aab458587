/*
 * Full user record with init-only properties, including PasswordHash and TokenVersion. String
 * properties default to empty, except DirectoryAttrsJson, which defaults to the empty JSON object
 * "{}".
 */
namespace Portal.Contracts.Users;

public sealed class PortalUser
{
    public Guid Id { get; init; }

    public string Login { get; init; } = string.Empty;

    public string? Email { get; init; }

    public string? DisplayName { get; init; }

    public string AuthSource { get; init; } = string.Empty;

    public bool IsPortalAdmin { get; init; }

    public bool IsActive { get; init; }

    public DateTime? LastLoginAt { get; init; }

    public DateTime CreatedAt { get; init; }

    public string? PasswordHash { get; init; }

    public string? ExternalId { get; init; }

    public string DirectoryAttrsJson { get; init; } = "{}";

    public int TokenVersion { get; init; }

    public Guid? ManagerUserId { get; init; }

    public bool HasAvatar { get; init; }

    public DateTime? UpdatedAt { get; init; }
}
