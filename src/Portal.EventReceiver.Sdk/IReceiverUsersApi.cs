/*
 * Reads a user's profile, org chain and org children by id string, and returns an avatar URL
 * without awaiting.
 */
using Portal.Contracts.Users;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverUsersApi
{
    Task<object?> GetProfileAsync(string userId, CancellationToken ct = default);
    Task<object?> GetOrgChainAsync(string userId, CancellationToken ct = default);
    Task<object?> GetOrgChildrenAsync(string userId, CancellationToken ct = default);
    string AvatarUrl(string userId);
}
