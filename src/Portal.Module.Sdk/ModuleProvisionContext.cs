namespace Portal.Module.Sdk;

/// <summary>What the host hands the module when it asks it to provision itself.</summary>
public sealed class ModuleProvisionContext
{
    /// <summary>Module's URL-safe key — same as ModuleManifest.Key.</summary>
    public required string ModuleKey { get; init; }

    /// <summary>The version the host is about to install.</summary>
    public required string Version { get; init; }

    /// <summary>Pre-resolved infrastructure references keyed by the manifest's
    /// Requires[].Key. Empty if the manifest declared no requirements.</summary>
    public required IReadOnlyDictionary<string, string> Refs { get; init; }

    /// <summary>Lets the module create SPO artefacts (lists, items,
    /// libraries, pages) without binding directly to Portal.Persistence or
    /// to the Microsoft Graph SDK. The host injects an implementation that
    /// knows how to talk to whichever backend it's configured for.</summary>
    public required IModuleProvisionServices Services { get; init; }

    /// <summary>Local path of the seed template the host has already extracted
    /// onto disk, if any. Optional — modules that don't need seed data
    /// ignore this.</summary>
    public string? SeedPath { get; init; }

    /// <summary>Embedded resources from the module's assembly. Keys are logical
    /// paths ("pages/home.json"); values are file bytes. Modules read
    /// templates, schema, list-item seeds from here.</summary>
    public IReadOnlyDictionary<string, byte[]>? ModuleFiles { get; init; }

    /// <summary>Install-time logger. The host wraps its own logger into this
    /// lightweight facade so the SDK doesn't have to reference
    /// Microsoft.Extensions.Logging.</summary>
    public required IModuleInstallLog Log { get; init; }
}
