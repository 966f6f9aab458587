using System.Text.Json.Serialization;

namespace Portal.Contracts.Permissions;

/// <summary>
/// Hierarchical permission level — total order: none → view → add → edit → delete → full.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<PermissionLevel>))]
public enum PermissionLevel
{
    /// <summary>Нет доступа.</summary>
    None = 0,

    /// <summary>Чтение.</summary>
    View = 1,

    /// <summary>Добавление в список / файл.</summary>
    Add = 2,

    /// <summary>Редактирование элементов.</summary>
    Edit = 3,

    /// <summary>Удаление элементов.</summary>
    Delete = 4,

    /// <summary>Полный контроль над ресурсом.</summary>
    Full = 5,
}
