namespace Portal.Contracts.Kedo;

/// <summary>Плоская ссылка на сотрудника Directory для KEDO-выбора и sync (id, title, inn).</summary>
/// <remarks>
/// Узкий контрактный тип: не зависит от <c>Portal.Modules.Directory.Contracts.DTOs.EmployeeDto</c>,
/// чтобы модули KEDO не тянули directory-центричные сервисы и тексты ошибок.
/// </remarks>
public sealed record KedoEmployerRef(Guid Id, string? Title, string? Inn);
