/*
 * Holds a link as an optional URL and optional description text.
 */
namespace Portal.Contracts.Lists;

public sealed record PortalLinkValue(string? Url, string? Description);
