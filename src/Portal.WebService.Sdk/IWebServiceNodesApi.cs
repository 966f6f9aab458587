using Portal.Contracts.Content;

namespace Portal.WebService.Sdk;

/// <summary>
/// Node graph accessor.
/// </summary>
public interface IWebServiceNodesApi
{
    /// <summary>
    /// Ids are strings here, while FindBySlugAsync takes a Guid parent id.
    /// </summary>
    Task<object?> GetAsync(string nodeId, CancellationToken ct = default);

    Task<object?> GetChildrenAsync(string nodeId, CancellationToken ct = default);

    /// <summary>Look up a node by slug. Optional <paramref name="parentId"/> narrows the search to a subtree.</summary>
    Task<PortalNodeRef?> FindBySlugAsync(string slug, Guid? parentId = null, CancellationToken ct = default);
}
