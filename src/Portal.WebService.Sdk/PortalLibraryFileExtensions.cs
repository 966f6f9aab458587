using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;

namespace Portal.WebService.Sdk;

/// <summary>
/// Typed library-file access for webservices. Same setup as
/// <see cref="PortalListItemExtensions"/>: <see cref="PortalLibraryFile"/> needs a field store,
/// which is adapted here over <see cref="IWebServiceLibrariesApi"/>.
/// </summary>
public static class PortalLibraryFileExtensions
{
    /// <summary>Adapt the webservice libraries API as a typed library-file field store.</summary>
    public static IPortalLibraryFileStore AsLibraryFileStore(this IWebServiceLibrariesApi libraries) => new WebServiceLibraryFileStore(libraries);

    /// <summary>Load a library file and return it as a typed <see cref="PortalLibraryFile"/> proxy.</summary>
    public static async Task<PortalLibraryFile> GetLibraryFileAsync(
        this IWebServiceLibrariesApi libraries,
        Guid libraryId,
        string fileRef,
        CancellationToken ct = default)
    {
        // The adapter holds nothing but the API reference, so a new one per call keeps no state
        // between calls.
        IPortalLibraryFileStore store = AsLibraryFileStore(libraries);
        // The schema is loaded once and handed to the proxy along with the file.
        ListFieldSchema schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        // The API returns an untyped object; PortalJson.ToElement turns it into the JsonElement
        // that FromJson reads.
        JsonElement file = PortalJson.ToElement(await libraries.GetFileAsync(libraryId.ToString(), fileRef, ct).ConfigureAwait(false));
        return PortalLibraryFile.FromJson(libraryId, file, schema, store);
    }

    /// <summary>Query library files and return them as typed <see cref="PortalLibraryFile"/> proxies.</summary>
    public static async Task<IReadOnlyList<PortalLibraryFile>> QueryLibraryFilesAsync(
        this IWebServiceLibrariesApi libraries,
        Guid libraryId,
        LibraryFileQuery query,
        CancellationToken ct = default)
    {
        IPortalLibraryFileStore store = AsLibraryFileStore(libraries);
        // One schema fetch serves every returned file: one GetSchemaAsync plus one
        // QueryFilesAsync, however many files come back.
        ListFieldSchema schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        var payload = PortalJson.ToElementList(await libraries.QueryFilesAsync(libraryId.ToString(), query, ct).ConfigureAwait(false));
        // ToList builds every proxy now. Select alone is lazy and would build new proxies on each
        // enumeration.
        return payload.Select(file => PortalLibraryFile.FromJson(libraryId, file, schema, store)).ToList();
    }

    /// <summary>
    /// Converts Guid ids to strings and untyped API results to JsonElement for the typed file
    /// proxies.
    /// </summary>
    private sealed class WebServiceLibraryFileStore : IPortalLibraryFileStore
    {
        private readonly IWebServiceLibrariesApi _libraries;

        public WebServiceLibraryFileStore(IWebServiceLibrariesApi libraries) => _libraries = libraries;

        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid libraryId, CancellationToken ct = default) =>
            PortalJson.ToElementList(await _libraries.GetFieldsAsync(libraryId.ToString(), ct).ConfigureAwait(false));

        /// <summary>
        /// The Dictionary goes to the API as its untyped fieldValues, and the result comes back as
        /// a JsonElement.
        /// </summary>
        public async Task<JsonElement> UpdateFileAsync(
            Guid libraryId,
            string fileRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default) =>
            PortalJson.ToElement(await _libraries.UpdateFileAsync(libraryId.ToString(), fileRef, fieldValues, ct).ConfigureAwait(false));
    }
}
