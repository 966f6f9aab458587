/*
 * Declares read and update access to portal document libraries, keyed by string id, and returns
 * untyped results; PortalLibraryFileExtensions turns these into typed files.
 */
using Portal.Contracts.Libraries;

namespace Portal.TimerJob.Sdk;

public interface ITimerJobLibrariesApi
{
    Task<object?> GetAsync(string libraryId, CancellationToken ct = default);
    Task<object?> GetFieldsAsync(string libraryId, CancellationToken ct = default);
    /// <summary>
    /// opts is an untyped options object, while QueryFilesAsync takes a typed LibraryFileQuery
    /// instead.
    /// </summary>
    Task<object?> GetFilesAsync(string libraryId, object? opts = null, CancellationToken ct = default);
    Task<object?> QueryFilesAsync(string libraryId, LibraryFileQuery query, CancellationToken ct = default);
    Task<object?> GetFileAsync(string libraryId, string fileRef, CancellationToken ct = default);
    Task<object?> UpdateFileAsync(
        string libraryId,
        string fileRef,
        object? fieldValues,
        CancellationToken ct = default);
}
