namespace Portal.Contracts.Content;

/// <summary>
/// Лёгкое представление узла навигации — используется в DTO, которые должны содержать
/// ссылку на узел, но не тянуть его полное состояние (ParentId опционален для корня дерева).
/// </summary>
public sealed class PortalNodeRef
{
    public required Guid Id { get; init; }
    public required string Title { get; init; }
    public required string Slug { get; init; }
    /// <summary>
    /// Only ParentId may be left unset; Id, Title and Slug must always be given.
    /// </summary>
    public Guid? ParentId { get; init; }
}
