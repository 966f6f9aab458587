// The SDK used as a webservice and an event receiver use it, against the in-memory stand-in for
// the Portal host in stubs/.
using System.Text.Json;
using Portal.Contracts.Lists;
using Portal.EventReceiver.Sdk;
using Portal.HostStandIn;
using Portal.WebService.Sdk;

var tasksId = Guid.NewGuid();
var listHost = new StandInListsApi();
listHost.AddList(tasksId, ("Title", "text"), ("Done", "boolean"), ("Due", "datetime"));
IWebServiceListsApi lists = listHost;

// A new item, filled and created, then read back typed and changed.
var item = await lists.NewListItemAsync(tasksId).ConfigureAwait(false);
item.Set("Title", "Write the report");
item.Set("Done", false);
item.Set("Due", new DateTime(2026, 12, 20, 17, 0, 0));
await item.CreateAsync().ConfigureAwait(false);
Console.WriteLine($"Created item {item.Id}, ref {item.ItemRef}");

var loaded = await lists.GetListItemAsync(tasksId, item.ItemRef).ConfigureAwait(false);
Console.WriteLine($"Read: {loaded.GetString("Title")}, done {loaded.GetBoolean("Done")}, due {loaded.GetDateTimeLocal("Due"):yyyy-MM-dd HH:mm}");
loaded.Set("Done", true);
await loaded.UpdateAsync().ConfigureAwait(false);
Console.WriteLine($"Updated: done {loaded.GetBoolean("Done")}");

// A query; the stand-in only pages, so every stored item comes back.
var query = ListItemQueryBuilder.ForList(tasksId).Page(1).Take(10).Build();
foreach (var found in await lists.QueryListItemsAsync(tasksId, query).ConfigureAwait(false))
{
    Console.WriteLine($"Query: item {found.Id}, {found.GetString("Title")}, done {found.GetBoolean("Done")}");
}

// A library file, read and changed.
var docsId = Guid.NewGuid();
var libraryHost = new StandInLibrariesApi();
libraryHost.AddLibrary(docsId, ("Title", "text"), ("Status", "choice"));
var fileRef = libraryHost.AddFile(docsId, new() { ["Title"] = "Contract", ["Status"] = "Draft" });
IWebServiceLibrariesApi libraries = libraryHost;
var file = await libraries.GetLibraryFileAsync(docsId, fileRef).ConfigureAwait(false);
file.Set("Status", "Signed");
await file.UpdateAsync().ConfigureAwait(false);
Console.WriteLine($"File {file.Id}: {file.GetString("Title")}, status {file.GetString("Status")}");

// An event receiver reading the item carried in its event.
var context = new EventContext
{
    EventName = "listItem.updated",
    Details = JsonSerializer.SerializeToElement(new
    {
        listId = tasksId,
        item = await listHost.GetItemAsync(tasksId.ToString(), item.ItemRef).ConfigureAwait(false),
    }),
};
var snapshot = await context.GetListItemSnapshotAsync((IReceiverListsApi)listHost).ConfigureAwait(false);
Console.WriteLine($"Event {context.EventName}: item {snapshot?.Id}, {snapshot?.GetString("Title")}, done {snapshot?.GetBoolean("Done")}");
