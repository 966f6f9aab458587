/*
 * Raw library access keyed by library id strings. The methods return untyped objects, which
 * PortalLibraryFileExtensions converts to JSON elements and PortalLibraryFile instances bound to
 * the library schema.
 */
using Portal.Contracts.Libraries;

namespace Portal.EventReceiver.Sdk;

public interface IReceiverLibrariesApi
{
    Task<object?> GetAsync(string libraryId, CancellationToken ct = default);
    Task<object?> GetFieldsAsync(string libraryId, CancellationToken ct = default);
    Task<object?> GetFilesAsync(string libraryId, object? opts = null, CancellationToken ct = default);
    Task<object?> QueryFilesAsync(string libraryId, LibraryFileQuery query, CancellationToken ct = default);
    Task<object?> GetFileAsync(string libraryId, string fileRef, CancellationToken ct = default);
    Task<object?> UpdateFileAsync(
        string libraryId,
        string fileRef,
        object fieldValues,
        CancellationToken ct = default);
}
