namespace Portal.Contracts.Permissions;

/// <summary>Уровни доступа к ресурсу (порядок — возрастание прав).</summary>
public enum PermissionLevel
{
    /// <summary>
    /// Values start at 1, so default(PermissionLevel) is 0 and matches no named level.
    /// </summary>
    View   = 1,
    Add    = 2,
    Edit   = 3,
    Delete = 4,
    Full   = 5,
}
