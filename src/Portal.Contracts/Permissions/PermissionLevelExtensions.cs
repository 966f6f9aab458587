/*
 * Converts permission levels to and from API strings and compares them by their numeric order.
 */
namespace Portal.Contracts.Permissions;

public static class PermissionLevelExtensions
{
    /// <summary>
    /// Matching ignores case, so "EDIT" gives Edit. "none", null and unknown strings all give null.
    /// </summary>
    public static PermissionLevel? Parse(string? value) =>
        value?.ToLowerInvariant() switch
        {
            "view" => PermissionLevel.View,
            "add" => PermissionLevel.Add,
            "edit" => PermissionLevel.Edit,
            "delete" => PermissionLevel.Delete,
            "full" => PermissionLevel.Full,
            _ => null,
        };

    /// <summary>
    /// None gives "none", which Parse reads back as null (no access); out-of-range values fall
    /// back to "view".
    /// </summary>
    public static string ToApiString(this PermissionLevel level) => level switch
    {
        PermissionLevel.None => "none",
        PermissionLevel.View => "view",
        PermissionLevel.Add => "add",
        PermissionLevel.Edit => "edit",
        PermissionLevel.Delete => "delete",
        PermissionLevel.Full => "full",
        _ => "view",
    };

    /// <summary>Higher enum value wins (None lowest).</summary>
    public static PermissionLevel? Max(PermissionLevel? a, PermissionLevel? b)
    {
        if (a == null) return b;
        if (b == null) return a;
        // Compares the underlying ints, so Add (2) and Delete (4) give Delete. When one side is
        // null, the other side is returned.
        return (PermissionLevel)Math.Max((int)a, (int)b);
    }

    /// <summary>
    /// A null effective level is never sufficient, even when None is required; a non-null None does
    /// satisfy None.
    /// </summary>
    public static bool IsSufficient(PermissionLevel? effective, PermissionLevel required) =>
        effective != null && effective >= required;
}
