namespace Portal.WebService.Sdk;

/// <summary>
/// Log channel for webservices.
/// </summary>
public interface IWebServiceLogApi
{
    /// <summary>
    /// Takes any number of values in one call, null included.
    /// </summary>
    void Info(params object?[] args);
    void Warn(params object?[] args);
    void Error(params object?[] args);
}
