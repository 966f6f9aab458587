/*
 * Wraps the untyped timer job libraries API so that callers get typed PortalLibraryFile objects.
 * Each fetch builds an adapter store over the API and loads the library schema through it. It then
 * converts the raw JSON result and binds it to that schema and store. The adapter turns Guid
 * library ids into strings, and turns JSON-shaped results into JsonElement values.
 */
using System.Text.Json;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;

namespace Portal.TimerJob.Sdk;

public static class PortalLibraryFileExtensions
{
    public static IPortalLibraryFileStore AsLibraryFileStore(this ITimerJobLibrariesApi libraries)
        => new TimerJobLibraryFileStore(libraries);

    public static async Task<PortalLibraryFile> GetLibraryFileAsync(
        this ITimerJobLibrariesApi libraries,
        Guid libraryId,
        string fileRef,
        CancellationToken ct = default)
    {
        // A new adapter is made on every call, and it holds only the API reference.
        var store = libraries.AsLibraryFileStore();
        // The schema is loaded before the file, so that FromJson can read the raw fields against
        // it.
        var schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        var raw = PortalJson.ToElement(await libraries.GetFileAsync(libraryId.ToString(), fileRef, ct).ConfigureAwait(false));
        return PortalLibraryFile.FromJson(libraryId, raw, schema, store);
    }

    public static async Task<IReadOnlyList<PortalLibraryFile>> QueryLibraryFilesAsync(
        this ITimerJobLibrariesApi libraries,
        Guid libraryId,
        LibraryFileQuery query,
        CancellationToken ct = default)
    {
        var store = libraries.AsLibraryFileStore();
        var schema = await store.GetSchemaAsync(libraryId, ct).ConfigureAwait(false);
        var files = PortalJson.ToElementList(await libraries.QueryFilesAsync(libraryId.ToString(), query, ct).ConfigureAwait(false));
        // The schema is fetched once and shared by every file. ToList runs the mapping at once,
        // and an empty query result gives an empty list.
        return files.Select(f => PortalLibraryFile.FromJson(libraryId, f, schema, store)).ToList();
    }

    private sealed class TimerJobLibraryFileStore : IPortalLibraryFileStore
    {
        private readonly ITimerJobLibrariesApi _libraries;

        public TimerJobLibraryFileStore(ITimerJobLibrariesApi libraries)
            => _libraries = libraries;

        public async Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid libraryId, CancellationToken ct = default)
            => PortalJson.ToElementList(await _libraries.GetFieldsAsync(libraryId.ToString(), ct).ConfigureAwait(false));

        public async Task<JsonElement> UpdateFileAsync(
            Guid libraryId,
            string fileRef,
            Dictionary<string, object?> fieldValues,
            CancellationToken ct = default)
            => PortalJson.ToElement(await _libraries.UpdateFileAsync(libraryId.ToString(), fileRef, fieldValues, ct).ConfigureAwait(false));
    }
}
