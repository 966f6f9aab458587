/*
 * Loads a library's fields from the store and builds a ListFieldSchema from them, for use with
 * PortalLibraryFile.FromJson.
 */
using Portal.Contracts.Lists;

namespace Portal.Contracts.Libraries;

public static class PortalLibraryFileStoreExtensions
{
    public static async Task<ListFieldSchema> GetSchemaAsync(
        this IPortalLibraryFileStore store,
        Guid libraryId,
        CancellationToken ct = default)
    {
        var fields = await store.GetFieldsAsync(libraryId, ct).ConfigureAwait(false);
        return ListFieldSchema.FromFields(fields);
    }
}
