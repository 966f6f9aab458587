using System.Text.Json;

namespace Portal.Contracts.Lists;

/// <summary>
/// Контракт REST-операций над элементами портальных списков в Site «Portal».
/// </summary>
public interface IPortalListItemStore
{
    /// <summary>Создаёт элемент портального списка.</summary>
    Task<JsonElement> CreateItemAsync(Guid listId,
        Dictionary<string, object?> fieldValues,
        CancellationToken ct = default);

    /// <summary>Обновляет элемент портального списка.</summary>
    Task<JsonElement> UpdateItemAsync(Guid listId, string itemRef,
        Dictionary<string, object?> fieldValues,
        CancellationToken ct = default);

    /// <summary>Возвращает список полей портального списка.</summary>
    Task<IReadOnlyList<JsonElement>> GetFieldsAsync(Guid listId, CancellationToken ct = default);

    /// <summary>
    /// Обновляет элемент портального списка без запуска обработчиков событий списка.
    /// </summary>
    Task<JsonElement> UpdateItemWithoutEventReceiversAsync(Guid listId, string itemRef,
        Dictionary<string, object?> fieldValues,
        CancellationToken ct = default);
}
