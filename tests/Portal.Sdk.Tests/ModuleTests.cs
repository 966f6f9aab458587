/*
 * Checks the default UpgradeAsync and DowngradeAsync of IModuleProvisioner with a module that
 * implements only ProvisionAsync and writes each call to an in-memory log. Upgrade is expected to
 * run provisioning again, and downgrade to do nothing.
 */
using System.Reflection;
using Portal.Module.Sdk;

namespace Portal.Sdk.Tests;

public class ModuleTests
{
    private sealed class SeedModule : IModuleProvisioner
    {
        public Task ProvisionAsync(ModuleProvisionContext ctx, CancellationToken cancellationToken = default)
        {
            ctx.Log.Info($"provision {ctx.ModuleKey} {ctx.Version} {ctx.Refs["Tasks"]}");
            return Task.CompletedTask;
        }
    }

    private sealed class Log : IModuleInstallLog
    {
        public List<string> Lines { get; } = new();
        public void Info(string message) => Lines.Add(message);
        public void Warn(string message) => Lines.Add(message);
    }

    /// <summary>The host's services, which this module does not call.</summary>
    public class NoServices : DispatchProxy
    {
        /// <summary>
        /// DispatchProxy.Create needs a class that is not sealed and has a parameterless
        /// constructor. Any call to the host's services throws, so the test fails if provisioning
        /// touches them.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => throw new NotSupportedException();
    }

    [Fact]
    public async Task UpgradeFallsThroughToProvisionAndDowngradeDoesNothing()
    {
        var log = new Log();
        var ctx = new ModuleProvisionContext
        {
            ModuleKey = "tasks",
            Version = "2.0",
            Refs = new Dictionary<string, string> { ["Tasks"] = "list-1" },
            Services = DispatchProxy.Create<IModuleProvisionServices, NoServices>(),
            Log = log,
        };
        IModuleProvisioner module = new SeedModule();

        await module.ProvisionAsync(ctx);
        await module.UpgradeAsync(ctx, "1.0");
        await module.DowngradeAsync(ctx, "3.0");

        // There are two lines, from ProvisionAsync and UpgradeAsync. DowngradeAsync added none.
        Assert.Equal(["provision tasks 2.0 list-1", "provision tasks 2.0 list-1"], log.Lines);
    }
}
