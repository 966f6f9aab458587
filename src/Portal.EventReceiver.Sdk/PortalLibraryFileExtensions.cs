/*
 * Adapts the untyped libraries API to the typed file model. Each helper wraps the API in a private
 * store, loads the library schema through that store, fetches raw file data, converts it to JSON
 * with PortalJson, and builds PortalLibraryFile objects bound to that schema and store. The store
 * implements IPortalLibraryFileStore: it turns the Guid library id into a string for the API and
 * converts each untyped result back into JsonElement values.
 */
using System.Text.Json;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;

namespace Portal.EventReceiver.Sdk;

public static class PortalLibraryFileExtensions
{
    /// <summary>
    /// A new wrapper is made on every call; it holds only the API reference.
    /// </summary>
    public static IPortalLibraryFileStore AsLibraryFileStore(this IReceiverLibrariesApi libraries) =>
        new ReceiverLibraryFileStore(libraries);

    public static async Task<PortalLibraryFile?> GetLibraryFileAsync(
        this IReceiverLibrariesApi libraries,
        Guid libraryId,
        string fileRef,
        CancellationToken ct = default)
    {
        var store = libraries.AsLibraryFileStore();
        var schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        // The schema is loaded first, so a failing schema lookup stops the call before the file is
        // requested.
        var raw = await libraries.GetFileAsync(libraryId.ToString(), fileRef, ct).ConfigureAwait(false);
        var file = PortalJson.ToElement(raw);
        return PortalLibraryFile.FromJson(libraryId, file, schema, store);
    }

    public static async Task<IReadOnlyList<PortalLibraryFile>> QueryLibraryFilesAsync(
        this IReceiverLibrariesApi libraries,
        Guid libraryId,
        LibraryFileQuery query,
        CancellationToken ct = default)
    {
        var store = libraries.AsLibraryFileStore();
        var schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        // Every element in the query result becomes a file that shares the one schema and store
        // loaded above.
        var raw = await libraries.QueryFilesAsync(libraryId.ToString(), query, ct).ConfigureAwait(false);
        return PortalJson.ToElementList(raw)
            .Select(f => PortalLibraryFile.FromJson(libraryId, f, schema, store))
            .ToList();
    }

    private sealed class ReceiverLibraryFileStore : IPortalLibraryFileStore
    {
        private readonly IReceiverLibrariesApi _libraries;

        public ReceiverLibraryFileStore(IReceiverLibrariesApi libraries) => _libraries = libraries;

        /// <summary>
        /// Converts the untyped field list into separate JSON elements, one per field definition.
        /// </summary>
        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(
            Guid libraryId,
            CancellationToken ct = default)
        {
            var raw = await _libraries.GetFieldsAsync(libraryId.ToString(), ct).ConfigureAwait(false);
            return PortalJson.ToElementList(raw);
        }

        /// <summary>
        /// Passes the field dictionary on unchanged and returns the API's answer as a JSON element.
        /// </summary>
        public async Task<JsonElement> UpdateFileAsync(
            Guid libraryId,
            string fileRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
        {
            var raw = await _libraries.UpdateFileAsync(
                libraryId.ToString(),
                fileRef,
                fieldValues,
                ct).ConfigureAwait(false);
            return PortalJson.ToElement(raw);
        }
    }
}
