using Portal.Contracts.Users;

namespace Portal.WebService.Sdk;

/// <summary>
/// User profile and org-chart access for webservices.
/// </summary>
public interface IWebServiceUsersApi
{
    /// <summary>
    /// Takes user ids as strings, so a Guid such as WebServiceUser.Id must be formatted with
    /// ToString() first.
    /// </summary>
    Task<object?> GetProfileAsync(string userId, CancellationToken ct = default);

    Task<object?> GetOrgChainAsync(string userId, CancellationToken ct = default);

    /// <summary>Direct subordinates of the given user.</summary>
    Task<object?> GetOrgChildrenAsync(string userId, CancellationToken ct = default);

    /// <summary>URL for the user's avatar.</summary>
    string AvatarUrl(string userId);
}
