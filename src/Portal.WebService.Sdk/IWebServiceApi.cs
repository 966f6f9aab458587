namespace Portal.WebService.Sdk;

/// <summary>
/// The facade every webservice handler uses to call back into Portal.
/// </summary>
public interface IWebServiceApi
{
    /// <summary>
    /// Each property covers one area of Portal. The typed list and file helpers are extension
    /// methods on Lists and Libraries.
    /// </summary>
    IWebServiceLogApi Log { get; }
    IWebServiceJobsApi Jobs { get; }
    IWebServiceListsApi Lists { get; }
    IWebServiceLibrariesApi Libraries { get; }
    IWebServiceUsersApi Users { get; }
    IWebServiceNodesApi Nodes { get; }
    IWebServiceGroupsApi Groups { get; }
    IWebServicePermissionsApi Permissions { get; }
    IWebServiceKedoApi Kedo { get; }
}
