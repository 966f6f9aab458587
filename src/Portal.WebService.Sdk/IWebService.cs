namespace Portal.WebService.Sdk;

/// <summary>
/// Managed-code webservice contract. The host calls <see cref="HandleAsync"/> once per invocation.
/// </summary>
public interface IWebService
{
    /// <summary>
    /// One invocation. Throw to fail; return the response payload.
    /// </summary>
    Task<object?> HandleAsync(WebServiceContext context, IWebServiceApi api, CancellationToken cancellationToken = default);
}
