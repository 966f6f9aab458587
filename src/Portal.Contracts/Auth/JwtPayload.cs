namespace Portal.Contracts.Auth;

/// <summary>
/// Данные из JWT после аутентификации.
/// Два режима:
///   AuthSource == "ldap"   — сотрудник Directory, UserId заполнен.
///   AuthSource == "portal" — пользователь Access, UserId = 0.
/// </summary>
public sealed class JwtPayload
{
    /// <summary>ID сотрудника Directory; 0 для portal-only пользователей.</summary>
    public int UserId { get; init; }

    /// <summary>"ldap" = Directory, "portal" = только Access.</summary>
    public string AuthSource { get; init; } = string.Empty;

    /// <summary>Админ Portal (зеркало Access.IsPortalAdmin).</summary>
    public bool IsPortalAdmin { get; init; }
}
