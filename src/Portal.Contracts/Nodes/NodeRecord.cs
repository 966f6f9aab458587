/*
 * Node data is init-only except Children, which stays settable so a tree can be assembled after
 * loading. NodeType defaults to "content" and Title and Slug default to empty.
 */
namespace Portal.Contracts.Nodes;

/// <summary>Общая модель узла.</summary>
public sealed class NodeRecord
{
    public Guid Id { get; init; }
    public Guid? ParentId { get; init; }
    public string Title { get; init; } = string.Empty;
    public string Slug { get; init; } = string.Empty;
    public string NodeType { get; init; } = "content";
    public string? Description { get; init; }
    public int SortOrder { get; init; }
    public Guid? DefaultPageId { get; init; }
    public Guid? CreatedBy { get; init; }
    public DateTime CreatedAt { get; init; }
    public DateTime UpdatedAt { get; init; }
    public List<NodeRecord> Children { get; set; } = new();
}
