namespace Portal.Contracts.Content;

/// <summary>Лёгкое представление библиотеки документов — используется в PortalViewResponse.Library.</summary>
public sealed class PortalLibraryRef
{
    /// <summary>
    /// All four members are required, so every instance must set each one in its initializer.
    /// </summary>
    public required Guid Id { get; init; }
    public required Guid NodeId { get; init; }
    public required string Title { get; init; }
    public required string Slug { get; init; }
}
