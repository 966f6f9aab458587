using System.Text.Json.Serialization;

namespace Portal.Contracts.Permissions;

/// <summary>
/// Hierarchical permission level — total order: none → view → add → edit → delete → full.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<PermissionLevel>))]
public enum PermissionLevel
{
    /// <summary>Brak dostępu.</summary>
    None = 0,

    /// <summary>Odczyt.</summary>
    View = 1,

    /// <summary>Dodawanie do listy / pliku.</summary>
    Add = 2,

    /// <summary>Edycja elementów.</summary>
    Edit = 3,

    /// <summary>Usuwanie elementów.</summary>
    Delete = 4,

    /// <summary>Pełna kontrola nad zasobem.</summary>
    Full = 5,
}
