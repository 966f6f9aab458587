using System.Text.Json;

namespace Portal.WebService.Sdk;

/// <summary>
/// Portal passes one JSON request to a webservice; <see cref="Body"/> carries it.
/// </summary>
public sealed class WebServiceContext
{
    /// <summary>Portal-side key of the invoked service.</summary>
    public required string ServiceKey { get; init; }

    /// <summary>Parsed JSON request body.</summary>
    public JsonElement Body { get; init; }

    /// <summary>Per-service configuration.</summary>
    public JsonElement Config { get; init; }

    /// <summary>The authenticated Portal user invoking this service.</summary>
    public required WebServiceUser User { get; init; }

    /// <summary>Deadline for downstream I/O. Default 30 s.</summary>
    public TimeSpan Timeout { get; init; } = TimeSpan.FromSeconds(30);
}

/// <summary>Minimal user identity passed by Portal when it calls a webservice.</summary>
public sealed class WebServiceUser
{
    /// <summary>Portal user id.</summary>
    public required Guid Id { get; init; }

    /// <summary>Login name. Optional.</summary>
    public string? Login { get; init; }
}
