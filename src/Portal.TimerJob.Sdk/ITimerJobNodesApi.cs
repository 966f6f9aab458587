/*
 * Reads content nodes and their children by id, and finds a node by slug, optionally under one
 * parent.
 */
using Portal.Contracts.Content;

namespace Portal.TimerJob.Sdk;

public interface ITimerJobNodesApi
{
    Task<object?> GetAsync(string nodeId, CancellationToken ct = default);
    Task<object?> GetChildrenAsync(string nodeId, CancellationToken ct = default);
    Task<PortalNodeRef?> FindBySlugAsync(string slug, Guid? parentId = null, CancellationToken ct = default);
}
