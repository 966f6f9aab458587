/*
 * Reads content nodes and their children by id string, and finds a node by slug, optionally under
 * a given parent.
 */
using Portal.Contracts.Content;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverNodesApi
{
    Task<object?> GetAsync(string nodeId, CancellationToken ct = default);
    Task<object?> GetChildrenAsync(string nodeId, CancellationToken ct = default);
    Task<PortalNodeRef?> FindBySlugAsync(
        string slug,
        Guid? parentId = null,
        CancellationToken ct = default);
}
