/*
 * Holds a person's principal type, id and display text, each optional.
 */
namespace Portal.Contracts.Lists;

public sealed record PortalPersonValue(string? PrincipalType, string? Id, string? Display);
