/*
 * Result of resolving a path. Type and Path are required; each id, number and tab is optional and
 * stays null unless set.
 */
namespace Portal.Contracts.Routes;

public sealed class PortalResolvedRoute
{
    public required string Type { get; init; }

    public required string Path { get; init; }

    public Guid? NodeId { get; init; }

    public Guid? ListId { get; init; }

    public Guid? LibraryId { get; init; }

    public Guid? GroupId { get; init; }

    public Guid? PageId { get; init; }

    /// <summary>Профиль сотрудника.</summary>
    public Guid? UserId { get; init; }

    public int? ItemNumber { get; init; }

    /// <summary>Файл в библиотеке по FileNumber</summary>
    public int? FileNumber { get; init; }

    public string? Tab { get; init; }
}
