// Stand-in for the Portal host's libraries API (see StandInStore): files kept in memory.
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;
using Portal.EventReceiver.Sdk;
using Portal.TimerJob.Sdk;
using Portal.WebService.Sdk;

namespace Portal.HostStandIn;

/// <summary>
/// The libraries API that webservices, timer jobs and event receivers get, in memory. Members the
/// SDK never calls throw <see cref="NotSupportedException"/>.
/// </summary>
public sealed class StandInLibrariesApi : StandInStore, IWebServiceLibrariesApi, ITimerJobLibrariesApi, IReceiverLibrariesApi
{
    public void AddLibrary(Guid libraryId, params (string InternalName, string FieldType)[] fields) =>
        AddContainer(libraryId, fields);

    /// <summary>
    /// Stores a file with its values and returns its fileRef; the libraries APIs have no call that
    /// creates a file.
    /// </summary>
    public string AddFile(Guid libraryId, Dictionary<string, object?> fieldValues) =>
        PortalListFieldValues.GetItemRef(Create(libraryId.ToString(), fieldValues));

    public Task<object?> GetFieldsAsync(string libraryId, CancellationToken ct = default) => Result(Fields(libraryId));

    public Task<object?> QueryFilesAsync(string libraryId, LibraryFileQuery query, CancellationToken ct = default) =>
        Result(Query(libraryId, query.Page, query.Limit));

    public Task<object?> GetFileAsync(string libraryId, string fileRef, CancellationToken ct = default) =>
        Result(Get(libraryId, fileRef));

    public Task<object?> UpdateFileAsync(string libraryId, string fileRef, object? fieldValues, CancellationToken ct = default) =>
        Result(Update(libraryId, fileRef, fieldValues));

    public Task<object?> GetAsync(string libraryId, CancellationToken ct = default) => throw new NotSupportedException();

    public Task<object?> GetFilesAsync(string libraryId, object? opts = null, CancellationToken ct = default) =>
        throw new NotSupportedException();
}
