using System.Text.Json.Serialization;

namespace Portal.Contracts.Licensing;

/// <summary>
/// Версия серверного продукта и время ответа (для UI шапки и подбора совместимости клиентов).
/// </summary>
public sealed record ProductVersionDto(
    [property: JsonPropertyName("version")] string Version,
    [property: JsonPropertyName("informationalVersion")] string InformationalVersion,
    [property: JsonPropertyName("runtime")] string Runtime,
    [property: JsonPropertyName("serverTimeUtc")] DateTimeOffset ServerTimeUtc);

/// <summary>
/// Сводка для экрана «О программе».
/// </summary>
public sealed record ProductInfoDto(
    [property: JsonPropertyName("product")] ProductVersionDto Product,
    [property: JsonPropertyName("license")] LicenseStatusDto License);

/// <summary>
/// Запрос на установку или замену ключа (только для администраторов).
/// </summary>
public sealed record ActivateLicenseRequest(
    [property: JsonPropertyName("licenseKey")] string? LicenseKey);

/// <summary>
/// Результат применения лицензии панелью.
/// </summary>
public sealed record LicenseActivationResultDto(
    [property: JsonPropertyName("license")] LicenseStatusDto License,
    [property: JsonPropertyName("storagePath")] string? StoragePath,
    [property: JsonPropertyName("message")] string? Message);
