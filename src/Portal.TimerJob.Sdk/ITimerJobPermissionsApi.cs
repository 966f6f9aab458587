/*
 * Declares permission checks and ACL changes that timer jobs run against portal resources. A
 * resource is named by a type string and an optional id, with optional list and library ids for
 * items and files. Each For* method is a typed shortcut for one kind of resource. CanAsync
 * compares the access against a required level.
 */
using Portal.Contracts.Permissions;

namespace Portal.TimerJob.Sdk;

public interface ITimerJobPermissionsApi
{
    Task<PortalPermission> CheckAsync(
        string resourceType,
        string? resourceId,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task<PortalPermission> ForNodeAsync(Guid nodeId, CancellationToken ct = default);
    Task<PortalPermission> ForListAsync(Guid listId, CancellationToken ct = default);
    Task<PortalPermission> ForListItemAsync(Guid listId, string itemRef, CancellationToken ct = default);
    Task<PortalPermission> ForLibraryAsync(Guid libraryId, CancellationToken ct = default);
    Task<PortalPermission> ForFileAsync(Guid libraryId, string fileRef, CancellationToken ct = default);
    Task<PortalPermission> ForPageAsync(Guid pageId, CancellationToken ct = default);
    Task<PortalPermission> ForSurveyAsync(Guid surveyId, CancellationToken ct = default);

    /// <summary>
    /// Answers yes or no against a required PermissionLevel, rather than returning the full
    /// PortalPermission that CheckAsync gives.
    /// </summary>
    Task<bool> CanAsync(
        string resourceType,
        string? resourceId,
        PermissionLevel required,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// principalType is a free string paired with principalId; GrantToUserAsync and
    /// GrantToGroupAsync take the same arguments without that string.
    /// </summary>
    Task<PortalAclEntry> GrantAsync(
        string resourceType,
        string? resourceId,
        string principalType,
        Guid principalId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task<PortalAclEntry> GrantToUserAsync(
        string resourceType,
        string? resourceId,
        Guid userId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task<PortalAclEntry> GrantToGroupAsync(
        string resourceType,
        string? resourceId,
        Guid groupId,
        PermissionLevel level,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// Lists the ACL entries on a resource, which is named the same way as in CheckAsync.
    /// </summary>
    Task<IReadOnlyList<PortalAclEntry>> ListAsync(
        string resourceType,
        string? resourceId,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task RevokeAsync(Guid permissionId, CancellationToken ct = default);
}
