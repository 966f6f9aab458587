namespace Portal.Contracts.Permissions;

/// <summary>
/// Вычисленные эффективные права (одно значение enum + хелперы).
/// Ответ API может также содержать объект с флагами CanEdit / CanDelete — см. <see cref="ToApiFlags"/>.
/// </summary>
public sealed class PortalPermission
{
    public PortalPermission(PermissionLevel? level)
    {
        Level = level;
        // A null level ranks as None, so every flag ends up false.
        var rank = level ?? PermissionLevel.None;
        // The flags are cumulative: Edit sets CanView, CanAdd and CanEdit, but not CanDelete or
        // CanManage.
        CanView = rank >= PermissionLevel.View;
        CanAdd = rank >= PermissionLevel.Add;
        CanEdit = rank >= PermissionLevel.Edit;
        CanDelete = rank >= PermissionLevel.Delete;
        CanManage = rank >= PermissionLevel.Full;
    }

    public PermissionLevel? Level { get; }
    public bool CanView { get; }
    public bool CanAdd { get; }
    public bool CanEdit { get; }
    public bool CanDelete { get; }
    public bool CanManage { get; }

    /// <summary>
    /// This checks Level, not the flags, so a null level is never sufficient, even when None is
    /// required.
    /// </summary>
    public bool Has(PermissionLevel required) => PermissionLevelExtensions.IsSufficient(Level, required);

    public static PortalPermission None { get; } = new(null);

    /// <summary>
    /// A null level returns the shared None instance instead of allocating a new one.
    /// </summary>
    public static PortalPermission FromLevel(PermissionLevel? level) =>
        level is not null ? new PortalPermission(level) : None;

    /// <summary>Результат по соглашению API (snake_case).</summary>
    public object ToApiFlags() => new
    {
        permission_level = Level?.ToApiString(),
        can_view = CanView,
        can_add = CanAdd,
        can_edit = CanEdit,
        can_delete = CanDelete,
        can_manage = CanManage,
    };
}
