namespace Portal.Module.Sdk;

/// <summary>Minimal logging facade — just what a module needs during install.</summary>
public interface IModuleInstallLog
{
    /// <summary>
    /// Only two levels exist here; there is no error or debug level.
    /// </summary>
    void Info(string message);
    void Warn(string message);
}
