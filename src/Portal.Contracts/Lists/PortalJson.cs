/*
 * Converts arbitrary values into System.Text.Json elements, writing object properties in
 * camelCase. ToElement handles a single value and returns an existing JsonElement unchanged.
 * ToElementList turns a value into a list of elements and calls ToElement on each item of a
 * non-string sequence.
 */
using System.Text.Json;

namespace Portal.Contracts.Lists;

public static class PortalJson
{
    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    public static JsonElement ToElement(object? value)
    {
        if (value is null)
        {
            // A null value still yields a JsonValueKind.Null element rather than a default one.
            return JsonSerializer.SerializeToElement<object?>(null);
        }

        if (value is JsonElement element)
        {
            return element;
        }

        // The runtime type is used, so a PortalLinkValue becomes an object with url and
        // description keys.
        return JsonSerializer.SerializeToElement(value, value.GetType(), Options);
    }

    public static IReadOnlyList<JsonElement> ToElementList(object? value)
    {
        if (value is null)
        {
            return [];
        }

        if (value is IReadOnlyList<JsonElement> typed)
        {
            return typed;
        }

        if (value is JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Array)
            {
                // Cloning keeps each item usable after the element's source document is disposed.
                return element.EnumerateArray().Select(x => x.Clone()).ToList();
            }

            return [element.Clone()];
        }

        // Strings are excluded because they enumerate as characters; they fall through and become
        // one string element.
        if (value is System.Collections.IEnumerable enumerable and not string)
        {
            var items = new List<JsonElement>();
            foreach (var item in enumerable)
            {
                items.Add(ToElement(item));
            }

            return items;
        }

        var single = ToElement(value);
        if (single.ValueKind == JsonValueKind.Array)
        {
            return single.EnumerateArray().Select(x => x.Clone()).ToList();
        }

        return [single];
    }
}
