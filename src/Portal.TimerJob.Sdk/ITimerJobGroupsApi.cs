/*
 * Declares the group operations open to timer jobs: a membership test, a member listing, lookups
 * by id or by name that return a nullable group, and a text search whose limit defaults to 20.
 */
using Portal.Contracts.Users;

namespace Portal.TimerJob.Sdk;

/// <summary>
/// Groups API for timer jobs.
/// </summary>
public interface ITimerJobGroupsApi
{
    Task<bool> IsMemberAsync(Guid groupId, Guid userId, CancellationToken ct = default);
    Task<IReadOnlyList<PortalGroupMember>> GetMembersAsync(Guid groupId, CancellationToken ct = default);
    Task<PortalGroupInfo?> GetAsync(Guid groupId, CancellationToken ct = default);
    Task<PortalGroupInfo?> FindByNameAsync(string name, CancellationToken ct = default);
    Task<IReadOnlyList<PortalGroupInfo>> SearchAsync(string query, int limit = 20, CancellationToken ct = default);
}
