/*
 * Gathers the portal services that a timer job can call behind one entry point, and exposes each
 * area as its own read-only property.
 */
namespace Portal.TimerJob.Sdk;

/// <summary>
/// Portal API for timer jobs.
/// </summary>
public interface ITimerJobApi
{
    ITimerJobLogApi Log { get; }
    ITimerJobJobsApi Jobs { get; }
    ITimerJobListsApi Lists { get; }
    ITimerJobLibrariesApi Libraries { get; }
    ITimerJobUsersApi Users { get; }
    ITimerJobNodesApi Nodes { get; }
    ITimerJobGroupsApi Groups { get; }
    ITimerJobPermissionsApi Permissions { get; }
    ITimerJobKedoApi Kedo { get; }
}
