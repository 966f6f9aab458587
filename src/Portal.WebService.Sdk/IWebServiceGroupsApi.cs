/*
 * Read-only group lookups for webservice handlers: membership tests, member lists, and fetching a
 * group by id, by name or by search text.
 */
using Portal.Contracts.Users;

namespace Portal.WebService.Sdk;

/// <summary>
/// Group inspection.
/// </summary>
public interface IWebServiceGroupsApi
{
    Task<bool> IsMemberAsync(Guid groupId, Guid userId, CancellationToken ct = default);

    Task<IReadOnlyList<PortalGroupMember>> GetMembersAsync(Guid groupId, CancellationToken ct = default);

    /// <summary>
    /// The nullable return means callers must handle null instead of a group.
    /// </summary>
    Task<PortalGroupInfo?> GetAsync(Guid groupId, CancellationToken ct = default);

    Task<PortalGroupInfo?> FindByNameAsync(string name, CancellationToken ct = default);

    Task<IReadOnlyList<PortalGroupInfo>> SearchAsync(string query, int limit = 20, CancellationToken ct = default);
}
