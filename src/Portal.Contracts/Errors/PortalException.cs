/*
 * Exception hierarchy that carries an HTTP status code, a machine-readable error code and optional
 * details. Each subclass fixes one status and code pair, e.g. NotFoundException is 404 with
 * NOT_FOUND, and only the message can vary, plus details for ValidationException.
 */
namespace Portal.Contracts.Errors;

public class PortalException : Exception
{
    public int StatusCode { get; }
    public string Code { get; }
    public IReadOnlyList<object> Details { get; }

    /// <summary>
    /// Given only a message, it describes a 500 INTERNAL_ERROR.
    /// </summary>
    public PortalException(string message, int statusCode = 500, string code = "INTERNAL_ERROR", IReadOnlyList<object>? details = null)
        : base(message)
    {
        StatusCode = statusCode;
        Code = code;
        // Details is never null: an omitted list becomes an empty array.
        Details = details ?? Array.Empty<object>();
    }
}

public sealed class ValidationException : PortalException
{
    public ValidationException(string message, IReadOnlyList<object>? details = null)
        : base(message, 400, "VALIDATION_ERROR", details) { }
}

public sealed class UnauthorizedException : PortalException
{
    public UnauthorizedException(string message = "Требуется авторизация")
        : base(message, 401, "UNAUTHORIZED") { }
}

public sealed class ForbiddenException : PortalException
{
    public ForbiddenException(string message = "Недостаточно прав")
        : base(message, 403, "PERMISSION_DENIED") { }
}

public sealed class NotFoundException : PortalException
{
    public NotFoundException(string message = "Ресурс не найден")
        : base(message, 404, "NOT_FOUND") { }
}

public sealed class ConflictException : PortalException
{
    public ConflictException(string message = "Конфликт данных")
        : base(message, 409, "CONFLICT") { }
}

public sealed class LockedException : PortalException
{
    public LockedException(string message = "Файл редактируется другим пользователем")
        : base(message, 423, "LOCKED") { }
}
