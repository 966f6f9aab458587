/*
 * Turns an LDAP-style distinguished name into a list of organisational units ordered from the root
 * down. FromDistinguishedName splits the DN on unescaped commas with SplitDn, keeps only OU or
 * organizationalUnit components, unescapes their values, reverses them and drops leading
 * users/people containers. BuildDepartmentPath then appends a department title unless it repeats
 * the last unit. For example, "CN=u1,OU=Sales,OU=Branch,OU=Org" yields [Org, Branch, Sales].
 */
using System.Text;

namespace Portal.Contracts.Directory;

/// <summary>
/// Парсер иерархического полного имени сотрудника (DN) в путь подразделений,
/// отсортированный от корня организации к конечному подразделению.
/// </summary>
public static class OrgUnitPathParser
{
    /// <summary>
    /// Разбирает LDAP-совместимый DN и возвращает список OU, начиная от корня организации,
    /// например: ["Организация", "Филиал", "Отдел"].
    /// </summary>
    public static IReadOnlyList<string> FromDistinguishedName(string? distinguishedName)
    {
        if (string.IsNullOrWhiteSpace(distinguishedName))
            return Array.Empty<string>();

        var units = new List<string>();
        foreach (var raw in SplitDn(distinguishedName))
        {
            var eq = raw.IndexOf('=');
            // Skips components with no '=', an empty attribute name such as "=x", or an empty
            // value such as "OU=".
            if (eq <= 0 || eq >= raw.Length - 1)
                continue;

            var name = raw[..eq].Trim();
            if (!name.Equals("OU", StringComparison.OrdinalIgnoreCase)
                && !name.Equals("organizationalUnit", StringComparison.OrdinalIgnoreCase))
                continue;

            var value = UnescapeDnValue(raw[(eq + 1)..].Trim());
            if (!string.IsNullOrWhiteSpace(value))
                units.Add(value);
        }

        // A DN lists the leaf first, so reversing puts the organisation root at index 0.
        units.Reverse();

        // Only leading containers are stripped: "CN=u1,OU=Sales,OU=Users" gives [Users, Sales]
        // after reversal, then [Sales]; a Users entry deeper in the path stays.
        while (units.Count > 0 && IsDirectoryContainer(units[0]))
            units.RemoveAt(0);

        return units;
    }

    /// <summary>
    /// Строит полный путь подразделения: OU из DN + конечное подразделение из поля Department.
    /// Не дублирует последний OU, если он совпадает с именем отдела.
    /// </summary>
    public static IReadOnlyList<string> BuildDepartmentPath(string? distinguishedName, string? departmentTitle)
    {
        var path = FromDistinguishedName(distinguishedName).ToList();
        var department = NormalizeTitle(departmentTitle);
        if (department is null)
            return path;

        // The match ignores case: path [Org, Sales] with department "sales" stays as is, while
        // "Support" gives [Org, Sales, Support]; a blank department returns the DN path alone.
        if (path.Count == 0
            || !string.Equals(path[^1], department, StringComparison.OrdinalIgnoreCase))
        {
            path.Add(department);
        }

        return path;
    }

    public static bool IsDirectoryContainer(string title)
        => string.Equals(title, "users", StringComparison.OrdinalIgnoreCase)
           || string.Equals(title, "people", StringComparison.OrdinalIgnoreCase);

    public static string? NormalizeTitle(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;

        return value.Trim();
    }

    private static IEnumerable<string> SplitDn(string dn)
    {
        var current = new StringBuilder();
        var escaped = false;
        foreach (var ch in dn)
        {
            if (escaped)
            {
                current.Append(ch);
                escaped = false;
                continue;
            }

            // The backslash is kept so UnescapeDnValue can remove it later, and the flag makes the
            // next character, including a comma, part of the current component.
            if (ch == '\\')
            {
                escaped = true;
                current.Append(ch);
                continue;
            }

            if (ch == ',')
            {
                // Empty components from leading or consecutive commas are dropped.
                if (current.Length > 0)
                {
                    yield return current.ToString();
                    current.Clear();
                }

                continue;
            }

            current.Append(ch);
        }

        if (current.Length > 0)
            yield return current.ToString();
    }

    private static string UnescapeDnValue(string raw)
    {
        if (string.IsNullOrEmpty(raw) || !raw.Contains('\\'))
            return raw;

        // Only these four escape sequences are rewritten; any other backslash sequence is left as
        // written.
        return raw
            .Replace("\\,", ",", StringComparison.Ordinal)
            .Replace("\\+", "+", StringComparison.Ordinal)
            .Replace("\\\"", "\"", StringComparison.Ordinal)
            .Replace("\\\\", "\\", StringComparison.Ordinal);
    }
}
