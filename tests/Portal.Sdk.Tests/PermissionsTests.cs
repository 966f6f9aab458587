/*
 * Covers PermissionLevel: parsing from text, the lower-case API strings, ordering through Max and
 * IsSufficient, the capability flags PortalPermission derives from a level, and the JSON forms.
 * Enum values serialize by name, while the API flags use snake_case keys and lower-case level
 * strings.
 */
using System.Text.Json;
using Portal.Contracts.Lists;
using Portal.Contracts.Permissions;
using Portal.Contracts.Users;

namespace Portal.Sdk.Tests;

public class PermissionsTests
{
    [Fact]
    public void PermissionsAreParsedComparedAndWritten()
    {
        var level = PermissionLevelExtensions.Parse("Edit");
        var permission = PortalPermission.FromLevel(level);
        var entry = new PortalAclEntry
        {
            Id = Guid.NewGuid(), ResourceType = PermissionResource.List, ResourceId = Guid.NewGuid(),
            PrincipalType = "user", PrincipalId = Guid.NewGuid(), PermissionLevel = PermissionLevel.Delete,
        };

        Assert.Equal(PermissionLevel.Edit, level);
        // Levels are ordered, so Edit includes Add but falls short of Full.
        Assert.True(permission.Has(PermissionLevel.Add) && !permission.Has(PermissionLevel.Full));
        // PermissionLevelApi gives the level in lower case for the API.
        Assert.Equal("delete", entry.PermissionLevelApi);
        // In plain JSON the enum is written and read by its name, not its number.
        Assert.Equal("\"Full\"", JsonSerializer.Serialize(PermissionLevel.Full));
        Assert.Equal(PermissionLevel.Add, JsonSerializer.Deserialize<PermissionLevel>("\"Add\""));
        // A group whose type is Domain_Linked counts as coming from the directory.
        Assert.True(new PortalGroupInfo { Id = Guid.NewGuid(), Name = "Staff", GroupType = "Domain_Linked" }.IsFromDirectory);
        // ItemGuid is set only when ItemId parses as a Guid, so "42" gives null.
        Assert.Equal(Guid.Empty, new PortalLookupValue(Guid.Empty.ToString(), null).ItemGuid);
        Assert.Null(new PortalLookupValue("42", null).ItemGuid);
    }

    /// <summary>
    /// Parsing ignores case. "none" gives null rather than PermissionLevel.None, and an unknown
    /// word or null also gives null.
    /// </summary>
    [Theory]
    [InlineData("FULL", PermissionLevel.Full)]
    [InlineData("none", null)]
    [InlineData("owner", null)]
    [InlineData(null, null)]
    public void ParseRules(string? text, PermissionLevel? expected) =>
        Assert.Equal(expected, PermissionLevelExtensions.Parse(text));

    [Fact]
    public void LevelRules()
    {
        Assert.Equal("add", PermissionLevel.Add.ToApiString());
        Assert.Equal("none", PermissionLevel.None.ToApiString());
        // None written as "none" parses back to null, and null never suffices, so the round trip
        // cannot grant View.
        Assert.False(PermissionLevelExtensions.IsSufficient(PermissionLevelExtensions.Parse(PermissionLevel.None.ToApiString()), PermissionLevel.View));
        Assert.Equal(PermissionLevel.Delete, PermissionLevelExtensions.Max(PermissionLevel.Delete, PermissionLevel.View));
        // Null counts below every level, so Max returns the other value, or null when both are
        // null.
        Assert.Equal(PermissionLevel.View, PermissionLevelExtensions.Max(null, PermissionLevel.View));
        Assert.Null(PermissionLevelExtensions.Max(null, null));
        Assert.True(PermissionLevelExtensions.IsSufficient(PermissionLevel.Edit, PermissionLevel.Edit));
        Assert.False(PermissionLevelExtensions.IsSufficient(PermissionLevel.Add, PermissionLevel.Edit));
        // A null level does not suffice even where None is required.
        Assert.False(PermissionLevelExtensions.IsSufficient(null, PermissionLevel.None));
    }

    [Theory]
    [InlineData(null, "")]
    [InlineData(PermissionLevel.None, "")]
    [InlineData(PermissionLevel.View, "V")]
    [InlineData(PermissionLevel.Edit, "VAE")]
    [InlineData(PermissionLevel.Full, "VAEDM")]
    public void FlagsFollowTheLevel(PermissionLevel? level, string flags)
    {
        var p = new PortalPermission(level);
        // Builds the letters of the true flags in the fixed order V, A, E, D, M. Edit gives "VAE"
        // because each level includes the ones below it.
        var actual = string.Concat(new[] { (p.CanView, 'V'), (p.CanAdd, 'A'), (p.CanEdit, 'E'), (p.CanDelete, 'D'), (p.CanManage, 'M') }
            .Where(f => f.Item1).Select(f => f.Item2));

        Assert.Equal(flags, actual);
    }

    [Fact]
    public void ApiFlagsAreSnakeCase()
    {
        Assert.Equal("""{"permission_level":"edit","can_view":true,"can_add":true,"can_edit":true,"can_delete":false,"can_manage":false}""",
            JsonSerializer.Serialize(PortalPermission.FromLevel(PermissionLevel.Edit).ToApiFlags()));
        // FromLevel(null) returns the shared None instance, whose flags write permission_level as
        // null.
        Assert.Same(PortalPermission.None, PortalPermission.FromLevel(null));
        Assert.Contains("\"permission_level\":null", JsonSerializer.Serialize(PortalPermission.None.ToApiFlags()));
    }
}
