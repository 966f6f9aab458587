using System.Text.Json;

namespace Portal.Contracts.Libraries;

/// <summary>
/// Контракт обновления файла Document Library в Site «Portal».
/// </summary>
public interface IPortalLibraryFileStore
{
    /// <summary>
    /// Обновляет значения полей файла библиотеки по ссылке на файл.
    /// </summary>
    Task<JsonElement> UpdateFileAsync(Guid libraryId, string fileRef,
        Dictionary<string, object?> fieldValues,
        CancellationToken ct = default);

    /// <summary>Возвращает список полей библиотеки.</summary>
    Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid libraryId, CancellationToken ct = default);
}
