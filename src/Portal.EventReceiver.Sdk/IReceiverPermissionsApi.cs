/*
 * Permission checks and ACL edits for portal resources. A resource is named by a type string and
 * an optional id; listId and libraryId name the list or library that contains it. The For methods
 * are typed shortcuts for nodes, lists, items, libraries, files, pages and surveys. CanAsync
 * answers yes or no against a required PermissionLevel. The grant methods return a PortalAclEntry,
 * ListAsync returns the entries for a resource, and RevokeAsync removes a permission by its id.
 */
using Portal.Contracts.Permissions;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverPermissionsApi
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
    Task<bool> CanAsync(
        string resourceType,
        string? resourceId,
        PermissionLevel required,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    /// <summary>
    /// General form, with the principal type given as a string; GrantToUserAsync and
    /// GrantToGroupAsync take only the principal id.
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

    Task<IReadOnlyList<PortalAclEntry>> ListAsync(
        string resourceType,
        string? resourceId,
        Guid? listId = null,
        Guid? libraryId = null,
        CancellationToken ct = default);

    Task RevokeAsync(Guid permissionId, CancellationToken ct = default);
}
