namespace Portal.Module.Sdk;

/// <summary>
/// Operations a module can ask the host to perform on its behalf when
/// running install/upgrade. Hides the underlying storage so module
/// drivers don't take a dependency on Portal.Persistence or any specific backend.
///
/// All ref keys come from the manifest's <c>Requires[].Key</c>; the host
/// pre-binds the actual values before calling the module, and the module
/// retrieves them here, e.g. via <see cref="GetListIdAsync"/>.
/// </summary>
public interface IModuleProvisionServices
{
    /// <summary>
    /// Resolve a ref that was pre-bound to a Guid (typically a list id from
    /// the manifest&apos;s Requires[] entries).
    /// </summary>
    Task<Guid> GetListIdAsync(string refKey, CancellationToken ct = default);

    /// <summary>Resolve a ref that was pre-bound to a node id (portal folder).</summary>
    Task<Guid> GetNodeIdAsync(string refKey, CancellationToken ct = default);

    /// <summary>Resolve a ref that was pre-bound to a library id.</summary>
    Task<Guid> GetLibraryIdAsync(string refKey, CancellationToken ct = default);

    /// <summary>Live row count for a list — used by Provision* steps to skip
    /// seeding when items already exist (idempotency).</summary>
    Task<int> GetListItemCountAsync(Guid listId, CancellationToken ct = default);

    /// <summary>Create one list item, optionally with field values.</summary>
    Task CreateListItemAsync(Guid listId, IReadOnlyDictionary<string, object> fieldValues, CancellationToken ct = default);

    /// <summary>Create one list item and return its id. Used when the module needs to wire a reference
    /// field (e.g. setting <c>StaffId</c> to point at a just-created Staff row).</summary>
    Task<Guid> CreateListItemReturningIdAsync(Guid listId, IReadOnlyDictionary<string, object> fieldValues, CancellationToken ct = default);

    /// <summary>Patch an existing list item&apos;s fields. Only rows the caller knows the id of are touched; the
    /// rest of the row (created by manual staff entry) keeps its current data, which is what
    /// seed-only-when-empty needs to coexist with manual entry post-seed.</summary>
    Task UpdateListItemAsync(Guid listId, Guid itemId, IReadOnlyDictionary<string, object> fieldValues, CancellationToken ct = default);

    /// <summary>
    /// Patch a list item without triggering event-receiver scripts. Used by idempotent re-seed flows
    /// where the module wants to overwrite values from a fixed manifest/template source without redoing
    /// per-row side effects driven by event receivers. The caller is
    /// responsible for picking values that will produce the same downstream state as a normal save would —
    /// or accepting that the state will drift.
    /// </summary>
    Task UpdateListItemWithoutEventReceiversAsync(Guid listId, Guid itemId, IReadOnlyDictionary<string, object> fieldValues, CancellationToken ct = default);

    /// <summary>Delete one list item by id.</summary>
    Task DeleteListItemAsync(Guid listId, Guid itemId, CancellationToken ct = default);

    /// <summary>
    /// Remove a list field / column by internal name. Returns true if the column existed and was removed; false
    /// if it didn&apos;t (idempotent — re-run upgrades that try to remove a column that&apos;s already gone are no-ops).
    /// Used by migration steps that retire legacy columns.
    /// </summary>
    Task<bool> TryRemoveListFieldAsync(Guid listId, string internalName, CancellationToken ct = default);

    /// <summary>
    /// Look up a library directly under <paramref name="nodeId"/> by its URL-safe slug
    /// and remove it. Returns true if the library existed and was deleted, false if it
    /// did not exist (idempotent re-runs return false). Only slug-based removal is
    /// supported so callers can't accidentally wipe arbitrary user-created libraries.
    /// </summary>
    Task<bool> TryRemoveLibraryBySlugAsync(Guid nodeId, string slug, CancellationToken ct = default);

    /// <summary>
    /// Look up the ids of every item in a list, ordered by creation ascending (oldest first).
    /// Returns an empty list when the list has no items. Used by data migrations that walk
    /// stable items in fixtures-array order — caller pairs each id with the matching fixture
    /// entry positionally and patches in any newly-introduced fields.
    /// </summary>
    Task<IReadOnlyList<Guid>> GetListItemIdsOrderedAsync(Guid listId, CancellationToken ct = default);

    /// <summary>Ensure a user record exists locally. Returns the user id.</summary>
    Task<Guid> EnsureLocalUserAsync(string login, string displayName, string? email, CancellationToken ct = default);

    /// <summary>
    /// Look up an existing user by login without creating or modifying anything.
    /// Returns null when the user does not exist.
    /// </summary>
    Task<Guid?> FindUserIdByLoginAsync(string login, CancellationToken ct = default);

    /// <summary>Upload a file's content into a library, replacing any existing file with same name.</summary>
    Task UploadLibraryFileAsync(Guid libraryId, string fileName, byte[] content, string mimeType, CancellationToken ct = default);

    /// <summary>
    /// Set a node&apos;s configuration.DefaultPageId to the given page. Used by install steps
    /// that just created a welcome / landing page so visitors who land on the bare node URL
    /// see real content.
    /// </summary>
    Task SetNodeDefaultPageAsync(Guid nodeId, Guid pageId, CancellationToken ct = default);

    /// <summary>
    /// Look up a page directly under <paramref name="nodeId"/> by its slug and remove it.
    /// Returns true if the page existed and was deleted, false if it did not
    /// (idempotent re-runs / manually-deleted pages are treated as success).
    /// </summary>
    Task<bool> TryRemovePageBySlugAsync(Guid nodeId, string slug, CancellationToken ct = default);

    /// <summary>
    /// Add a member to a group. Idempotent — no-op if the pair already exists.
    /// </summary>
    Task AddGroupMemberAsync(Guid groupId, Guid userId, CancellationToken ct = default);

    /// <summary>
    /// Synchronous read of a pre-bound SPO ref (e.g. a list id Guid pre-resolved by the
    /// host before module install steps run). Returns null when the ref isn&apos;t declared
    /// in the manifest&apos;s <c>Requires</c> or wasn&apos;t bound at install time. Synchronous
    /// because the refs are already materialised in memory — no I/O. Used by driver
    /// implementations that need to defer ref resolution until per-call time (e.g.
    /// the oversized-file route handler needs <c>FileAttachmentsLibrary</c>).
    /// </summary>
    string? TryGetRef(string refKey);

    /// <summary>
    /// Run a SQL query against the host&apos;s app DB and return the raw
    /// rows as <c>IReadOnlyDictionary&lt;string, object&gt;</c>. Used by install steps
    /// that need to do conditional/derived reads that can&apos;t be
    /// expressed in one declarative call. Use sparingly.
    /// </summary>
    Task<IReadOnlyList<IReadOnlyDictionary<string, object?>>> QuerySqlAsync(string sql, CancellationToken ct = default);
}
