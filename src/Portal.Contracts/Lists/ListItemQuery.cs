/*
 * Mutable bag of list item retrieval options; Page starts at 1 and every other option stays null
 * unless set.
 */
namespace Portal.Contracts.Lists;

/// <summary>Параметры получения элементов списка.</summary>
public sealed class ListItemQuery
{
    public Guid? ViewId { get; set; }
    public int Page { get; set; } = 1;
    public int? Limit { get; set; }
    public string? Sort { get; set; }
    public ViewFilter? Filter { get; set; }
    public string? Q { get; set; }
    public string? GroupKey { get; set; }
}
