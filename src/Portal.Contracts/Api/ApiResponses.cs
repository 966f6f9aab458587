using System.Text.Json.Serialization;

namespace Portal.Contracts.Api;

/// <summary>
/// Успешный ответ API: { "success": true, "data": ..., "meta": ... }
/// </summary>
public sealed record ApiSuccessResponse<T>(
    [property: JsonPropertyName("success")] bool Success,
    [property: JsonPropertyName("data")] T Data,
    [property: JsonPropertyName("meta")] object? Meta = null
);

/// <summary>
/// Ответ с ошибкой: { "success": false, "error": { "code": ..., "message": ..., "details": ..., "correlationId": ... } }
/// </summary>
public sealed record ApiErrorResponse(
    [property: JsonPropertyName("success")] bool Success,
    [property: JsonPropertyName("error")] ApiErrorBody Error
);

/// <summary>
/// Unlike CorrelationId, Details has no ignore attribute, so under default serializer options a
/// null Details is written as "details": null.
/// </summary>
public sealed record ApiErrorBody(
    [property: JsonPropertyName("code")] string Code,
    [property: JsonPropertyName("message")] string Message,
    [property: JsonPropertyName("details")] IReadOnlyList<object>? Details = null,
    [property: JsonPropertyName("correlationId"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] string? CorrelationId = null
);
