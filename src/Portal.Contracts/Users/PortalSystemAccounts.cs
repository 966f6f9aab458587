/*
 * Fixed login, auth source and display name of the portal's built-in system user, held as
 * compile-time constants.
 */
namespace Portal.Contracts.Users;

/// <summary>Портальный системный пользователь — фиксированный login.</summary>
public static class PortalSystemAccounts
{
    public const string SystemLogin = "portal-system";
    public const string SystemAuthSource = "system";
    public const string SystemDisplayName = "Система Portal";
}
