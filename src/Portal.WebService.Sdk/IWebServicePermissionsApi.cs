/*
 * Permission reads and access-entry management for webservice handlers. A resource is addressed
 * either by a resourceType and resourceId string pair, with optional listId or libraryId scope, or
 * through the typed For shortcuts for each resource kind. Check and For calls return a nullable
 * PortalPermission. Grant calls return the created PortalAclEntry.
 */
using Portal.Contracts.Permissions;

namespace Portal.WebService.Sdk;

/// <summary>
/// ACL surface for webservices: per-resource permission checks plus grant, list and revoke
/// of access entries.
/// </summary>
public interface IWebServicePermissionsApi
{
    /// <summary>
    /// listId and libraryId are optional extra scope. Compare ForListItemAsync and ForFileAsync,
    /// which need the list or library id alongside the item or file reference.
    /// </summary>
    Task<PortalPermission?> CheckAsync(
        string resourceType,
        string resourceId,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// The typed shortcuts take Guid ids. Only the item and file forms add a string reference next
    /// to their parent list or library id.
    /// </summary>
    Task<PortalPermission?> ForNodeAsync(Guid nodeId, CancellationToken ct = default);
    Task<PortalPermission?> ForListAsync(Guid listId, CancellationToken ct = default);
    Task<PortalPermission?> ForListItemAsync(Guid listId, string itemRef, CancellationToken ct = default);
    Task<PortalPermission?> ForLibraryAsync(Guid libraryId, CancellationToken ct = default);
    Task<PortalPermission?> ForFileAsync(Guid libraryId, string fileRef, CancellationToken ct = default);
    Task<PortalPermission?> ForPageAsync(Guid pageId, CancellationToken ct = default);
    Task<PortalPermission?> ForSurveyAsync(Guid surveyId, CancellationToken ct = default);

    /// <summary>Convenience: returns whether the effective permission on the resource satisfies <paramref name="required"/>.</summary>
    Task<bool> CanAsync(
        string resourceType,
        string resourceId,
        PermissionLevel required,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    // ─── ACE CRUD ─────────────────────────────────────────────────────────

    Task<PortalAclEntry> GrantAsync(
        string resourceType,
        string resourceId,
        string principalType,
        Guid principalId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// Same as GrantAsync, but the principal is given as a user id instead of a principalType
    /// string plus id.
    /// </summary>
    Task<PortalAclEntry> GrantToUserAsync(
        string resourceType,
        string resourceId,
        Guid userId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task<PortalAclEntry> GrantToGroupAsync(
        string resourceType,
        string resourceId,
        Guid groupId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// Lists the access entries on one resource, addressed the same way as CheckAsync and
    /// GrantAsync.
    /// </summary>
    Task<IReadOnlyList<PortalAclEntry>> ListAsync(
        string resourceType,
        string resourceId,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// Revocation takes only the permission entry's Guid, not the resource address the other calls
    /// use.
    /// </summary>
    Task RevokeAsync(Guid permissionId, CancellationToken ct = default);
}
