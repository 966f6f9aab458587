/*
 * Group queries for receivers: a membership check, member listing, lookup by id or by name with a
 * nullable result, and a text search whose limit defaults to 20.
 */
using Portal.Contracts.Users;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverGroupsApi
{
    Task<bool> IsMemberAsync(Guid groupId, Guid userId, CancellationToken ct = default);
    Task<IReadOnlyList<PortalGroupMember>> GetMembersAsync(Guid groupId, CancellationToken ct = default);
    Task<PortalGroupInfo?> GetAsync(Guid groupId, CancellationToken ct = default);
    Task<PortalGroupInfo?> FindByNameAsync(string name, CancellationToken ct = default);
    Task<IReadOnlyList<PortalGroupInfo>> SearchAsync(string query, int limit = 20, CancellationToken ct = default);
}
