/*
 * Holds a lookup item id and its display text; ItemGuid is null if the id is not a GUID.
 */
namespace Portal.Contracts.Lists;

public sealed record PortalLookupValue(string? ItemId, string? Display)
{
    public Guid? ItemGuid => Guid.TryParse(ItemId, out var value) ? value : null;
}
