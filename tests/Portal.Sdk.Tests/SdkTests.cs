/*
 * Runs the same list-item and library-file round trips through each SDK's interfaces (webservice,
 * timer job and event receiver) over one shared in-memory host per kind. It also tests the
 * EventContext helpers that read ids and references from event details and load either the current
 * item from the host or a snapshot from the details. The hosts are static and shared, so each test
 * creates its own list or library under a new Guid to keep its data apart.
 */
using System.Text.Json;
using Portal.Contracts.Libraries;
using Portal.Contracts.Lists;
using Portal.EventReceiver.Sdk;
using Portal.HostStandIn;
using Portal.TimerJob.Sdk;
using Portal.WebService.Sdk;

namespace Portal.Sdk.Tests;

/// <summary>Each SDK's typed helpers over the host's lists and libraries APIs (the stand-in).</summary>
public class SdkTests
{
    /// <summary>
    /// xUnit runs the tests of one class one after another, so the host flag read in ListItemsWork
    /// is not changed by another test between an update and its check.
    /// </summary>
    private static readonly StandInListsApi ListHost = new();
    private static readonly StandInLibrariesApi LibraryHost = new();

    private static Guid NewList()
    {
        var listId = Guid.NewGuid();
        ListHost.AddList(listId, ("Title", "text"), ("Count", "number"));
        return listId;
    }

    private static (Guid LibraryId, string FileRef) NewLibrary()
    {
        var libraryId = Guid.NewGuid();
        LibraryHost.AddLibrary(libraryId, ("Title", "text"), ("Status", "choice"));
        // AddFile returns the new file's reference, which the tests use to load the file.
        return (libraryId, LibraryHost.AddFile(libraryId, new() { ["Title"] = "Contract", ["Status"] = "Draft" }));
    }

    /// <summary>
    /// Creates an item, loads it by reference, updates it both ways while checking the host flag,
    /// then expects a query over the new list to find only that item, holding the created Title and
    /// the last Count.
    /// </summary>
    private static async Task ListItemsWork(
        Func<Task<PortalListItem>> newItem,
        Func<string, Task<PortalListItem?>> getItem,
        Func<Task<IReadOnlyList<PortalListItem>>> query)
    {
        var item = await newItem();
        item.Set("Title", "A");
        await item.CreateAsync();
        var loaded = (await getItem(item.ItemRef))!;
        Assert.Equal((item.Id, "A"), (loaded.Id, loaded.GetString("Title")));

        loaded.Set("Count", 2);
        await loaded.UpdateAsync();
        Assert.False(ListHost.LastUpdateSkippedEventReceivers);
        loaded.Set("Count", 3);
        await loaded.UpdateWithoutEventReceiversAsync();
        Assert.True(ListHost.LastUpdateSkippedEventReceivers);

        // Assert.Single holds because the list was made for this test alone.
        var found = Assert.Single(await query());
        Assert.Equal((item.ItemRef, "A", 3.0), (found.ItemRef, found.GetString("Title"), found.GetNumber("Count")));
    }

    /// <summary>
    /// Loads the seeded file, saves a Status change, and expects a query over the new library to
    /// return the one file with the unchanged Title and the new Status.
    /// </summary>
    private static async Task LibraryFilesWork(
        string fileRef,
        Func<string, Task<PortalLibraryFile?>> getFile,
        Func<Task<IReadOnlyList<PortalLibraryFile>>> query)
    {
        var file = (await getFile(fileRef))!;
        Assert.Equal("Draft", file.GetString("Status"));
        file.Set("Status", "Signed");
        await file.UpdateAsync();

        var found = Assert.Single(await query());
        Assert.Equal((fileRef, "Contract", "Signed"), (found.FileRef, found.GetString("Title"), found.GetString("Status")));
    }

    [Fact]
    public Task WebServiceListItems()
    {
        var listId = NewList();
        IWebServiceListsApi lists = ListHost;
        return ListItemsWork(
            () => lists.NewListItemAsync(listId),
            async itemRef => await lists.GetListItemAsync(listId, itemRef),
            () => lists.QueryListItemsAsync(listId, ListItemQueryBuilder.ForList(listId).Build()));
    }

    [Fact]
    public Task WebServiceLibraryFiles()
    {
        var (libraryId, fileRef) = NewLibrary();
        IWebServiceLibrariesApi libraries = LibraryHost;
        return LibraryFilesWork(
            fileRef,
            async f => await libraries.GetLibraryFileAsync(libraryId, f),
            () => libraries.QueryLibraryFilesAsync(libraryId, LibraryFileQueryBuilder.ForLibrary(libraryId).Build()));
    }

    [Fact]
    public Task TimerJobListItems()
    {
        var listId = NewList();
        ITimerJobListsApi lists = ListHost;
        return ListItemsWork(
            () => lists.NewListItemAsync(listId),
            async itemRef => await lists.GetListItemAsync(listId, itemRef),
            () => lists.QueryListItemsAsync(listId, ListItemQueryBuilder.ForList(listId).Build()));
    }

    [Fact]
    public Task TimerJobLibraryFiles()
    {
        var (libraryId, fileRef) = NewLibrary();
        ITimerJobLibrariesApi libraries = LibraryHost;
        return LibraryFilesWork(
            fileRef,
            async f => await libraries.GetLibraryFileAsync(libraryId, f),
            () => libraries.QueryLibraryFilesAsync(libraryId, LibraryFileQueryBuilder.ForLibrary(libraryId).Build()));
    }

    [Fact]
    public Task ReceiverListItems()
    {
        var listId = NewList();
        IReceiverListsApi lists = ListHost;
        return ListItemsWork(
            () => lists.NewListItemAsync(listId),
            itemRef => lists.GetListItemAsync(listId, itemRef),
            () => lists.QueryListItemsAsync(listId, ListItemQueryBuilder.ForList(listId).Build()));
    }

    [Fact]
    public Task ReceiverLibraryFiles()
    {
        var (libraryId, fileRef) = NewLibrary();
        IReceiverLibrariesApi libraries = LibraryHost;
        return LibraryFilesWork(
            fileRef,
            f => libraries.GetLibraryFileAsync(libraryId, f),
            () => libraries.QueryLibraryFilesAsync(libraryId, LibraryFileQueryBuilder.ForLibrary(libraryId).Build()));
    }

    /// <summary>
    /// The details are serialized from an anonymous object, so the property names are exactly those
    /// given, such as listId and item.
    /// </summary>
    private static EventContext Event(string name, object details) =>
        new() { EventName = name, Details = JsonSerializer.SerializeToElement(details) };

    [Fact]
    public async Task ListItemEvents()
    {
        var listId = NewList();
        // The JSON sent at creation is kept as the event's item, so it still says "Before" after
        // the host is updated.
        var sent = (JsonElement)(await ListHost.CreateItemAsync(listId.ToString(), new Dictionary<string, object?> { ["Title"] = "Before" }))!;
        var context = Event("ListItem.Updated", new { listId, item = sent });
        await ListHost.UpdateItemAsync(listId.ToString(), PortalListFieldValues.GetItemRef(sent), new Dictionary<string, object?> { ["Title"] = "After" });

        Assert.True(context.IsListItemEvent() && !context.IsLibraryFileEvent());
        Assert.Equal(listId, context.GetListId());
        Assert.Equal(PortalListFieldValues.GetItemRef(sent), context.GetItemRef());
        // The item JSON in the details carries internalId 1, as the first item in a fresh list.
        Assert.True(context.TryGetItemJson(out var item) && item.GetProperty("internalId").GetInt32() == 1);
        Assert.Equal("After", (await context.GetListItemAsync(ListHost))!.GetString("Title"));
        // The live read asks the host and sees "After", while the snapshot is built from the item
        // JSON in the details and keeps "Before".
        Assert.Equal("Before", (await context.GetListItemSnapshotAsync(ListHost))!.GetString("Title"));
    }

    [Fact]
    public async Task LibraryFileEvents()
    {
        var (libraryId, fileRef) = NewLibrary();
        var sent = (JsonElement)(await LibraryHost.GetFileAsync(libraryId.ToString(), fileRef))!;
        var context = Event("file.updated", new { libraryId, file = sent });
        await LibraryHost.UpdateFileAsync(libraryId.ToString(), fileRef, new Dictionary<string, object?> { ["Status"] = "Signed" });

        Assert.True(context.IsLibraryFileEvent() && !context.IsListItemEvent());
        Assert.Equal(libraryId, context.GetLibraryId());
        Assert.Equal(fileRef, context.GetFileRef());
        Assert.True(context.TryGetFileJson(out var file) && file.GetProperty("itemRef").GetString() == fileRef);
        Assert.Equal("Signed", (await context.GetLibraryFileAsync(LibraryHost))!.GetString("Status"));
        // The same holds for files: the host has Signed, but the snapshot from the details still
        // has Draft.
        Assert.Equal("Draft", (await context.GetLibraryFileSnapshotAsync(LibraryHost))!.GetString("Status"));
    }

    /// <summary>
    /// The cases are: no ids, ids that are not Guids (text and a number), and Guids with no item or
    /// file. Each must give null without reaching a host.
    /// </summary>
    [Theory]
    [InlineData("""{"item":{"itemRef":"r1"},"itemId":1,"file":{"itemRef":"f1"},"fileId":1}""")]
    [InlineData("""{"listId":"not-a-guid","libraryId":5,"item":{"itemRef":"r1"},"file":{"itemRef":"f1"}}""")]
    [InlineData("""{"listId":"00000000-0000-0000-0000-000000000001","libraryId":"00000000-0000-0000-0000-000000000002"}""")]
    public async Task MissingIdsGiveNullWithoutCallingTheHost(string details)
    {
        // The hosts hold nothing, so any call to them would throw NotFoundException.
        var context = new EventContext { EventName = "listItem.updated", Details = JsonDocument.Parse(details).RootElement };
        IReceiverListsApi lists = new StandInListsApi();
        IReceiverLibrariesApi libraries = new StandInLibrariesApi();

        Assert.Null(await context.GetListItemAsync(lists));
        Assert.Null(await context.GetListItemSnapshotAsync(lists));
        Assert.Null(await context.GetLibraryFileAsync(libraries));
        Assert.Null(await context.GetLibraryFileSnapshotAsync(libraries));
    }

    /// <summary>
    /// The reference comes from the item's itemRef, then a non-blank item_ref, then the itemId as
    /// text, then guid. A blank item_ref falls back to 42, a non-object item with an empty itemId
    /// falls back to g1, and a bool itemId with an empty guid gives null.
    /// </summary>
    [Theory]
    [InlineData("""{"item":{"itemRef":"r1"},"itemId":5,"guid":"g1"}""", "r1")]
    [InlineData("""{"item":{"item_ref":" "},"itemId":42,"guid":"g1"}""", "42")]
    [InlineData("""{"item":[],"itemId":"","guid":"g1"}""", "g1")]
    [InlineData("""{"itemId":true,"guid":""}""", null)]
    public void ReferenceComesFromTheItemThenItsIdThenGuid(string details, string? expected)
    {
        var itemEvent = new EventContext { EventName = "listItem.updated", Details = JsonDocument.Parse(details).RootElement };
        // Renames the keys so the same cases test file events. The guid key stays the same.
        var fileDetails = details.Replace("\"item\"", "\"file\"").Replace("itemId", "fileId");
        var fileEvent = new EventContext { EventName = "file.updated", Details = JsonDocument.Parse(fileDetails).RootElement };

        Assert.Equal(expected, itemEvent.GetItemRef());
        Assert.Equal(expected, fileEvent.GetFileRef());
    }
}
