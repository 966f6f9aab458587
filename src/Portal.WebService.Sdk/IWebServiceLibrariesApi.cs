/*
 * Untyped document-library access keyed by string ids. Results are returned as object?, and
 * PortalLibraryFileExtensions converts them to JSON for typed library files.
 */
using Portal.Contracts.Libraries;

namespace Portal.WebService.Sdk;

/// <summary>
/// Documents-library facade.
/// </summary>
public interface IWebServiceLibrariesApi
{
    Task<object?> GetAsync(string libraryId, CancellationToken ct = default);

    Task<object?> GetFieldsAsync(string libraryId, CancellationToken ct = default);

    Task<object?> GetFilesAsync(string libraryId, object? opts = null, CancellationToken ct = default);

    Task<object?> QueryFilesAsync(string libraryId, LibraryFileQuery query, CancellationToken ct = default);

    Task<object?> GetFileAsync(string libraryId, string fileRef, CancellationToken ct = default);

    /// <summary>
    /// PortalLibraryFileExtensions passes a Dictionary&lt;string, object?&gt; of field values here
    /// and reads the result back as a JSON element.
    /// </summary>
    Task<object?> UpdateFileAsync(string libraryId, string fileRef, object fieldValues, CancellationToken ct = default);
}
