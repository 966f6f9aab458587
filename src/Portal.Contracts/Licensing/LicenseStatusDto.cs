using System.Text.Json.Serialization;

namespace Portal.Contracts.Licensing;

/// <summary>
/// Snapshot of the host's current license state.
/// </summary>
/// <param name="Mode">License mode, e.g. <c>"trial"</c> or <c>"licensed"</c>.</param>
/// <param name="Valid">Whether the license is currently valid.</param>
/// <param name="ExpiresAt">Expiry (UTC), if any.</param>
/// <param name="DaysRemaining">Days until expiry, if any.</param>
/// <param name="InstallId">Install id, if any.</param>
/// <param name="InstallBinding">Install binding, if any.</param>
/// <param name="Message">User-facing message.</param>
/// <param name="Channel">Optional channel of the license.</param>
/// <param name="Platform">Optional platform of the license.</param>
/// <param name="InstalledChannel">Channel of the running installation, or null.</param>
/// <param name="InstalledPlatform">Platform of the running installation, or null.</param>
/// <param name="ChannelMismatch">True when the license's channel doesn't match the installed channel.</param>
/// <param name="PlatformMismatch">True when the license's platform doesn't match the installed platform.</param>
/// <param name="Modules">Licensed module keys, or null.</param>
public sealed record LicenseStatusDto(
    [property: JsonPropertyName("mode")] string Mode,
    [property: JsonPropertyName("valid")] bool Valid,
    [property: JsonPropertyName("expiresAt")] DateTimeOffset? ExpiresAt,
    [property: JsonPropertyName("daysRemaining")] int? DaysRemaining,
    [property: JsonPropertyName("installId")] string? InstallId,
    [property: JsonPropertyName("installBinding")] string? InstallBinding,
    [property: JsonPropertyName("message")] string? Message,
    [property: JsonPropertyName("channel")] string? Channel = null,
    [property: JsonPropertyName("platform")] string? Platform = null,
    [property: JsonPropertyName("installedChannel")] string? InstalledChannel = null,
    [property: JsonPropertyName("installedPlatform")] string? InstalledPlatform = null,
    [property: JsonPropertyName("channelMismatch")] bool ChannelMismatch = false,
    [property: JsonPropertyName("platformMismatch")] bool PlatformMismatch = false,
    [property: JsonPropertyName("modules")] IReadOnlyList<string>? Modules = null);
