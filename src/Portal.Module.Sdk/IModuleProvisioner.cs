namespace Portal.Module.Sdk;

/// <summary>
/// Implemented by any IToolModule that needs to provision SPO artefacts —
/// lists, fields, content types, libraries, or pages — as part of its
/// install lifecycle. The host calls ProvisionAsync for an initial install.
/// </summary>
public interface IModuleProvisioner
{
    /// <summary>
    /// Initial install (no prior version). Required. Idempotent —
    /// re-running on an already-provisioned site is a no-op.
    /// </summary>
    Task ProvisionAsync(ModuleProvisionContext ctx, CancellationToken cancellationToken = default);

    /// <summary>
    /// Apply changes between two versions on an already-installed site.
    /// Optional — modules that don't need bespoke upgrade behaviour can leave
    /// the default in place, which falls through to ProvisionAsync.
    /// </summary>
    Task UpgradeAsync(ModuleProvisionContext ctx, string fromVersion, CancellationToken cancellationToken = default) => ProvisionAsync(ctx, cancellationToken);

    /// <summary>
    /// Reverse changes from <paramref name="fromVersion"/> down to the target
    /// version recorded in <see cref="ModuleProvisionContext.Version"/>.
    /// Optional — modules that don't support downgrades leave the default in
    /// place, which does nothing.
    /// </summary>
    Task DowngradeAsync(ModuleProvisionContext ctx, string fromVersion, CancellationToken cancellationToken = default) => Task.CompletedTask;
}
