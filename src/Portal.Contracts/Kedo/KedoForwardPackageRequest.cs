namespace Portal.Contracts.Kedo;

/// <summary>Запрос маршрута ознакомления/подписи пакета KEDO.</summary>
public sealed class KedoForwardPackageRequest
{
    /// <summary>Идентификаторы пользователей-получателей.</summary>
    public Guid[] RecipientUserIds { get; init; }

    /// <summary>Режим маршрута.</summary>
    public string RoutingMode { get; init; }

    /// <summary>Порядковые шаги адресатов в маршруте.</summary>
    public int[] RecipientSteps { get; init; }
}
