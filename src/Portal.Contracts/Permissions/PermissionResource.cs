namespace Portal.Contracts.Permissions;

/// <summary>
/// Типы ресурсов, на которые можно выдавать права в модуле Access.
/// </summary>
public static class PermissionResource
{
    /// <summary>Раздел дерева Portal.</summary>
    public const string Node = "node";

    /// <summary>Портальный список.</summary>
    public const string List = "list";

    /// <summary>
    /// Like the other kinds, a plain lowercase string; this one joins its two words with an
    /// underscore.
    /// </summary>
    public const string ListItem = "list_item";

    /// <summary>Библиотека документов.</summary>
    public const string Library = "library";

    public const string Page = "page";

    public const string File = "file";

    public const string Attachment = "attachment";

    public const string Survey = "survey";
}
