/*
 * Exercises PortalListItem and PortalLibraryFile, which FromJson builds from host JSON, a field
 * schema and, optionally, a store. Reads go through Get, the typed getters and the indexer, and
 * see values put with Set over the loaded ones. Saving sends the pending edits through the store,
 * folds them into the loaded values and clears HasChanges; if it fails, the edits stay pending.
 * Saving needs both a store and a reference, or it throws InvalidOperationException. The in-memory
 * list and library hosts act as the backend, and the shared Schema lets keys given by field id be
 * mapped to internal names.
 */
using System.Text.Json;
using Portal.Contracts.Errors;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;
using Portal.HostStandIn;
using Portal.TimerJob.Sdk;
using Portal.WebService.Sdk;

namespace Portal.Sdk.Tests;

public class ListItemAndFileTests
{
    /// <summary>
    /// Maps field id f1 to Title and f2 to Status, so JSON keyed by f1 reads back as Title.
    /// </summary>
    private static readonly ListFieldSchema Schema = ListFieldSchema.FromFields(
        JsonDocument.Parse("""[{"id":"f1","internalName":"Title"},{"id":"f2","internalName":"Status"}]""").RootElement.EnumerateArray());

    /// <summary>
    /// The host holds no lists, so every store call on it throws NotFoundException, which the
    /// failure tests rely on.
    /// </summary>
    private static IPortalListItemStore EmptyItemStore() => ((IWebServiceListsApi)new StandInListsApi()).AsListItemStore();

    private static IPortalLibraryFileStore EmptyFileStore() => ((IWebServiceLibrariesApi)new StandInLibrariesApi()).AsLibraryFileStore();

    private static JsonElement Json(string json) => JsonDocument.Parse(json).RootElement;

    /// <summary>
    /// ToString on a JsonElement gives the raw text of a number, so a stored 2 reads back as "2".
    /// </summary>
    private static string Stored(object? item, string field) =>
        ((JsonElement)item!).GetProperty("fieldValues").GetProperty(field).ToString();

    /// <summary>
    /// The $$ raw string keeps the JSON braces literal and puts the values in with {{ }}. No store
    /// is passed, so such a file can be read and edited but not saved.
    /// </summary>
    private static PortalLibraryFile FileWith(string fieldValues) =>
        PortalLibraryFile.FromJson(Guid.NewGuid(), Json($$"""{"itemRef":"f1","fieldValues":{{fieldValues}}}"""), Schema);

    [Fact]
    public void FieldValuesAreReadTyped()
    {
        var lookupId = Guid.NewGuid();
        var file = FileWith($$$"""
            {"Title":"Report","Tags":["a","b"],"Flag":true,"Count":3,"Ratio":"2.5","Due":"2026-12-15T10:30:00Z","Day":"2026-12-15",
             "Lookup":{"itemId":"{{{lookupId}}}","display":"Main"},"Lookups":[{"item_id":"1","display":"A"},{"itemId":2,"display":"B"}],
             "People":[{"principal_type":"user","id":5,"display":"Ivan"}],"Link":{"url":"https://x","description":"X"}}
            """);

        Assert.Equal("Report", file.GetString("Title"));
        Assert.Equal(["a", "b"], file.GetChoices("Tags")!);
        Assert.True(file.GetBoolean("Flag"));
        Assert.Equal(3, file.GetNumber("Count"));
        Assert.Equal(2.5, file.GetNumber("Ratio"));
        // GetDate gives only the date part of a timestamp.
        Assert.Equal("2026-12-15", file.GetDate("Due"));
        Assert.Equal(new DateTime(2026, 12, 15, 10, 30, 0, DateTimeKind.Utc).ToLocalTime(), file.GetDateTimeLocal("Due"));
        Assert.Equal(new DateTime(2026, 12, 15), file.GetDateTimeLocal("Day"));
        Assert.Equal(new PortalLookupValue(lookupId.ToString(), "Main"), file.GetLookup("Lookup"));
        // Both the item_id and itemId keys are accepted, and a numeric id 2 is read as the text
        // "2".
        Assert.Equal([new("1", "A"), new("2", "B")], file.GetLookups("Lookups"));
        // The snake_case principal_type key is read, and the number 5 becomes the id "5".
        Assert.Equal([new PortalPersonValue("user", "5", "Ivan")], file.GetPerson("People")!);
        Assert.Equal(new PortalLinkValue("https://x", "X"), file.GetLink("Link"));
    }

    [Fact]
    public void ConversionRules()
    {
        var file = FileWith("""{"Title":"Report","Count":3,"Flag":false,"Text":"TRUE","Lookup":{"itemId":"1"},"Lookups":[{"itemId":"1"},{"itemId":"2"}],"Person":{"id":"u1"}}""");
        file.Set("When", new DateTime(2026, 1, 2, 3, 4, 5));
        file.Set("Ref", new PortalLookupValue("9", "Nine"));
        file.Set("Picked", new List<string> { "x" });

        // Single values where a list is asked, a list's first where one is asked.
        Assert.Equal(["Report"], file.GetChoices("Title")!);
        // A single lookup object read as a list gives one element. A missing display reads as
        // null.
        Assert.Equal([new PortalLookupValue("1", null)], file.GetLookups("Lookup"));
        Assert.Equal([new PortalPersonValue(null, "u1", null)], file.GetPerson("Person")!);
        // Asking for one lookup from a list gives its first element.
        Assert.Equal("1", file.GetLookup("Lookups")!.ItemId);
        // Text from numbers and bools, bools from text, values put with Set.
        Assert.Equal(("3", "false"), (file.GetString("Count"), file.GetString("Flag")));
        // The text "TRUE" reads as true, with case ignored.
        Assert.True(file.TryGetBoolean("Text"));
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), file.GetDateTimeLocal("When"));
        // A DateTime put with Set also serves GetDate, which gives its date part.
        Assert.Equal("2026-01-02", file.GetDate("When"));
        Assert.Equal([new PortalLookupValue("9", "Nine")], file.GetLookups("Ref"));
        Assert.Equal(["x"], file.GetChoices("Picked")!);
        // A value of another kind gives null.
        Assert.Null(file.GetString("Lookup"));
        Assert.Null(file.GetChoices("Count"));
        Assert.Null(file.TryGetBoolean("Title"));
        // A missing field gives the defaultValue passed in.
        Assert.True(file.GetBoolean("Missing", defaultValue: true));
        Assert.Null(file.GetNumber("Title"));
        Assert.Null(file.GetDateTimeLocal("Title"));
        Assert.Null(file.GetLookup("Count"));
        // GetLookups gives an empty list, not null, for a value of another kind.
        Assert.Empty(file.GetLookups("Title"));
        Assert.Null(file.GetPerson("Count"));
        Assert.Null(file.GetLink("Picked"));
    }

    [Fact]
    public async Task LibraryFileIsReadEditedAndSaved()
    {
        var host = new StandInLibrariesApi();
        var libraryId = Guid.NewGuid();
        // The in-memory host first gets a library with two fields and one file, whose reference
        // the test keeps.
        host.AddLibrary(libraryId, ("Title", "text"), ("Status", "choice"));
        var fileRef = host.AddFile(libraryId, new() { ["Title"] = "Contract", ["Status"] = "Draft" });
        var store = ((IWebServiceLibrariesApi)host).AsLibraryFileStore();

        var schema = await store.GetSchemaAsync(libraryId);
        var file = PortalLibraryFile.FromJson(libraryId, (JsonElement)(await host.GetFileAsync(libraryId.ToString(), fileRef))!, schema, store);
        // The first file added to a library has Id 1.
        Assert.Equal((fileRef, 1, "Contract", "Draft"), (file.FileRef, file.Id, file.GetString("Title"), file.GetString("Status")));

        file.Set("Status", "Signed");
        // With no argument, ToFieldValues holds only the pending edits, here just Status.
        Assert.Equal(["Status"], file.ToFieldValues().Keys);
        await file.UpdateAsync();

        // After a successful save nothing is pending, the saved value is read as loaded, and the
        // unchanged Title is kept.
        Assert.False(file.HasChanges);
        Assert.Equal(("Signed", "Contract"), (file.GetString("Status"), file.GetString("Title")));
        Assert.Equal("Signed", Stored(await host.GetFileAsync(libraryId.ToString(), fileRef), "Status"));
    }

    [Fact]
    public async Task ListItemIsCreatedLoadedAndUpdated()
    {
        var host = new StandInListsApi();
        var listId = Guid.NewGuid();
        host.AddList(listId, ("Title", "text"), ("Count", "number"));
        var store = ((ITimerJobListsApi)host).AsListItemStore();

        var item = await store.NewListItemAsync(listId);
        // A new item has an empty ItemRef and Id 0 until CreateAsync returns.
        Assert.Equal(("", 0), (item.ItemRef, item.Id));
        // The indexer and Set both queue edits.
        item["Title"] = "First";
        item.Set("Count", 1);
        await item.CreateAsync();
        // Creating fills Id with 1 for the first item in the list and clears pending changes.
        Assert.Equal((1, false, "First"), (item.Id, item.HasChanges, item.GetString("Title")));

        var json = (JsonElement)(await host.GetItemAsync(listId.ToString(), item.ItemRef))!;
        var loaded = PortalListItem.FromJson(listId, json, await store.GetSchemaAsync(listId), store);
        // The stored number 1 reads back as 1.0, and Guid and ItemRef match the created item.
        Assert.Equal((item.ItemRef, item.Guid, 1.0), (loaded.ItemRef, loaded.Guid, loaded.GetNumber("Count")));

        loaded.Set("Count", 2);
        await loaded.UpdateAsync();
        // The host flag records which update path was taken, so this proves UpdateAsync did not
        // take the path that skips event receivers.
        Assert.False(host.LastUpdateSkippedEventReceivers);
        Assert.Equal("2", Stored(await host.GetItemAsync(listId.ToString(), item.ItemRef), "Count"));

        loaded.Set("Count", 3);
        await loaded.UpdateWithoutEventReceiversAsync();
        Assert.True(host.LastUpdateSkippedEventReceivers);
        Assert.Equal("3", Stored(await host.GetItemAsync(listId.ToString(), item.ItemRef), "Count"));
        // After both saves the item holds the last value put, still has the loaded Title and has
        // nothing pending.
        Assert.Equal((3.0, "First", false), (loaded.GetNumber("Count"), loaded.GetString("Title"), loaded.HasChanges));
    }

    [Fact]
    public async Task SavingNeedsAStoreAndAReference()
    {
        // This item has a reference but no store, while unsavedItem has a store but default JSON
        // and so no reference. The two files are split the same way.
        var detachedItem = PortalListItem.FromJson(Guid.NewGuid(), Json("""{"itemRef":"r1"}"""), Schema);
        var unsavedItem = PortalListItem.FromJson(Guid.NewGuid(), default, Schema, EmptyItemStore());
        var detachedFile = PortalLibraryFile.FromJson(Guid.NewGuid(), Json("""{"itemRef":"f1"}"""), Schema);
        var unloadedFile = PortalLibraryFile.FromJson(Guid.NewGuid(), Json("{}"), Schema, EmptyFileStore());

        // CreateAsync also needs a store.
        await Assert.ThrowsAsync<InvalidOperationException>(() => detachedItem.CreateAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => detachedItem.UpdateAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => unsavedItem.UpdateAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => unsavedItem.UpdateWithoutEventReceiversAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => detachedFile.UpdateAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => unloadedFile.UpdateAsync());
    }

    [Fact]
    public async Task EditsStayPendingWhenTheStoreThrows()
    {
        // Both have a store and a reference, but the host holds nothing, so each call reaches it
        // and throws NotFoundException.
        var item = PortalListItem.FromJson(Guid.NewGuid(), Json("""{"itemRef":"r1"}"""), Schema, EmptyItemStore());
        var file = PortalLibraryFile.FromJson(Guid.NewGuid(), Json("""{"itemRef":"f1"}"""), Schema, EmptyFileStore());
        item.Set("Title", "New");
        file.Set("Title", "New");

        await Assert.ThrowsAsync<NotFoundException>(() => item.UpdateAsync());
        await Assert.ThrowsAsync<NotFoundException>(() => item.CreateAsync());
        await Assert.ThrowsAsync<NotFoundException>(() => file.UpdateAsync());

        // The failed saves left the edits pending, so a retry would send them again.
        Assert.Equal("New", item.ToFieldValues()["Title"]);
        Assert.Equal("New", file.ToFieldValues()["Title"]);
    }

    [Fact]
    public void KeysMapToInternalNamesAndEditsShadowLoadedValues()
    {
        // The body is wrapped under "item" and "file" keys, which FromJson unwraps. Key f1 is a
        // field id, STATUS differs from Status only in case, and Extra is in no schema.
        const string body = """{"itemRef":"r1","fieldValues":{"f1":"Loaded","STATUS":"Open","Extra":1}}""";
        var item = PortalListItem.FromJson(Guid.NewGuid(), Json($$"""{"item":{{body}}}"""), Schema);
        var file = PortalLibraryFile.FromJson(Guid.NewGuid(), Json($$"""{"file":{{body}}}"""), Schema);

        Assert.Equal(("r1", "r1"), (item.ItemRef, file.FileRef));
        foreach (var (get, set, all) in new (Func<string, object?>, Action<string, object?>, Func<bool, Dictionary<string, object?>>)[]
                 { (item.Get, item.Set, item.ToFieldValues), (file.Get, file.Set, file.ToFieldValues) })
        {
            // Title matches without regard to case, f1 was mapped to Title, and the unknown Extra
            // keeps its own name with the number read as a long.
            Assert.Equal(("Loaded", "Open", 1L), (get("title"), get("Status"), get("Extra")));
            set("Title", null);
            Assert.Null(get("Title"));
            // Passing false gives every field, with edits over loaded values, in the order Title,
            // Status, Extra. The null prints as an empty value.
            Assert.Equal(["Title:", "Status:Open", "Extra:1"], all(false).Select(kv => $"{kv.Key}:{kv.Value}"));
        }
    }
}
