/*
 * Reads a user's profile, org chain and org children, and lists Active Directory users; AvatarUrl
 * returns a URL without an async call.
 */
namespace Portal.TimerJob.Sdk;

public interface ITimerJobUsersApi
{
    Task<object?> GetProfileAsync(string userId, CancellationToken ct = default);
    Task<object?> GetOrgChainAsync(string userId, CancellationToken ct = default);
    Task<object?> GetOrgChildrenAsync(string userId, CancellationToken ct = default);
    Task<object?> ListActiveDirectoryUsersAsync(CancellationToken ct = default);
    string AvatarUrl(string userId);
}
