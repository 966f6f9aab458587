/*
 * Serializable profile shapes: the public profile with nested card fields and department path, and
 * org-chart nodes returned either as an upward chain or as a list of direct children. Every
 * property carries an explicit JSON name, mostly snake_case, so renaming a property leaves the
 * wire format alone while editing an attribute changes it. Collections default to empty arrays, so
 * they serialize as [] rather than null when unset.
 */
using System.Text.Json.Serialization;

namespace Portal.Contracts.Users;

/// <summary>Видимый внутри портала профиль сотрудника — без токенов и хэшей паролей.</summary>
public sealed class UserPublicProfile
{
    [JsonPropertyName("id")]
    public Guid Id { get; init; }

    [JsonPropertyName("login")]
    public string Login { get; init; } = string.Empty;

    [JsonPropertyName("display_name")]
    public string? DisplayName { get; init; }

    [JsonPropertyName("email")]
    public string? Email { get; init; }

    [JsonPropertyName("auth_source")]
    public string AuthSource { get; init; } = string.Empty;

    [JsonPropertyName("is_active")]
    public bool IsActive { get; init; }

    [JsonPropertyName("department")]
    public string? Department { get; init; }

    [JsonPropertyName("title")]
    public string? Title { get; init; }

    /// <summary>
    /// The serialized name is exactly "telephoneNumber", camelCase unlike the snake_case keys
    /// around it.
    /// </summary>
    [JsonPropertyName("telephoneNumber")]
    public string? TelephoneNumber { get; init; }

    [JsonPropertyName("mobile")]
    public string? Mobile { get; init; }

    [JsonPropertyName("has_avatar")]
    public bool HasAvatar { get; init; }

    /// <summary>
    /// Holds only an id, not a nested profile, and is null when no manager is set.
    /// </summary>
    [JsonPropertyName("manager_user_id")]
    public Guid? ManagerUserId { get; init; }

    [JsonPropertyName("org_structure_path")]
    public string? OrgStructurePath { get; init; }

    /// <summary>
    /// Each card field holds key, label and value strings, and each of them defaults to empty.
    /// </summary>
    [JsonPropertyName("card_fields")]
    public IReadOnlyList<UserProfileCardField> CardFields { get; init; } =
        Array.Empty<UserProfileCardField>();

    [JsonPropertyName("department_path")]
    public IReadOnlyList<UserDepartmentPathItem> DepartmentPath { get; init; } =
        Array.Empty<UserDepartmentPathItem>();
}

public sealed class UserProfileCardField
{
    [JsonPropertyName("key")]
    public string Key { get; init; } = string.Empty;

    [JsonPropertyName("label")]
    public string Label { get; init; } = string.Empty;

    [JsonPropertyName("value")]
    public string Value { get; init; } = string.Empty;
}

public sealed class UserDepartmentPathItem
{
    /// <summary>
    /// Department path ids are int, whereas users and org nodes use Guid ids.
    /// </summary>
    [JsonPropertyName("id")]
    public int Id { get; init; }

    [JsonPropertyName("title")]
    public string Title { get; init; } = string.Empty;
}

/// <summary>Узел организационного дерева для профиля пользователя.</summary>
public sealed class UserOrgNode
{
    [JsonPropertyName("id")]
    public Guid Id { get; init; }

    [JsonPropertyName("display_name")]
    public string? DisplayName { get; init; }

    [JsonPropertyName("login")]
    public string? Login { get; init; }

    [JsonPropertyName("title")]
    public string? Title { get; init; }

    [JsonPropertyName("has_avatar")]
    public bool HasAvatar { get; init; }

    /// <summary>Есть ли у узла подчинённые (для показа кнопки раскрытия).</summary>
    [JsonPropertyName("has_children")]
    public bool HasChildren { get; init; }
}

/// <summary>Цепочка подчинения от текущего пользователя вверх до директора.</summary>
public sealed class UserOrgChain
{
    /// <summary>От текущего пользователя (индекс 0) до директора (последний индекс).</summary>
    [JsonPropertyName("chain")]
    public IReadOnlyList<UserOrgNode> Chain { get; init; } = Array.Empty<UserOrgNode>();
}

/// <summary>Прямые подчинённые узла.</summary>
public sealed class UserOrgChildren
{
    /// <summary>
    /// Defaults to an empty array, so a node without subordinates serializes "children" as [].
    /// </summary>
    [JsonPropertyName("children")]
    public IReadOnlyList<UserOrgNode> Children { get; init; } = Array.Empty<UserOrgNode>();
}
