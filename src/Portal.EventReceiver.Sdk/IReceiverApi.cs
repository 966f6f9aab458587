/*
 * Gathers, behind one object, the service facades a receiver uses, from lists and libraries to
 * permissions, background jobs and logging.
 */
namespace Portal.EventReceiver.Sdk;

public interface IReceiverApi
{
    IReceiverListsApi Lists { get; }
    IReceiverLibrariesApi Libraries { get; }
    IReceiverNodesApi Nodes { get; }
    IReceiverGroupsApi Groups { get; }
    IReceiverUsersApi Users { get; }
    IReceiverPermissionsApi Permissions { get; }
    IReceiverKedoApi Kedo { get; }
    IReceiverJobsApi Jobs { get; }
    IReceiverLogApi Log { get; }
}
