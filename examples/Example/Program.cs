// What a caller of the library does: stores connection settings in the application data
// folder, chooses the current one, and shows some geometry.
// Usage: dotnet run --project examples/Example [companyName] [productName]
using System;
using System.IO;
using Dravidor.Business.Csla;

// Lists the connections saved under the application data folder for the given company and product,
// then builds two more: one by parsing connection text and one by setting its fields. Each gets a
// generated name and is saved only if that name is not yet in the list, so a second run reports
// both as already saved. A copy that reuses an existing name shows the broken rules that block its
// save. The program then re-reads the list, stores one entry as the current connection, reads that
// back from its file, and prints some points and a coordinate system.
string companyName = args.Length > 0 ? args[0] : "Dravidor";
string productName = args.Length > 1 ? args[1] : "Example";

ConnectionStringList list = ConnectionStringList.GetList(companyName, productName);
Console.WriteLine($"{list.Count} connection(s) saved in {list.Folder}");

// This is the same folder that GetList(companyName, productName) reads, so what is saved here
// shows up in that list.
string folder = Path.Combine(PathHelper.ToAppDataFolder(companyName, productName), ConnectionString.SUBFOLDER);
ConnectionString local = ConnectionString.NewConnectionString(folder);
local.LoadConnectionString(@"Data Source=.\SQLEXPRESS;Initial Catalog=Sales;Integrated Security=True");
local.GenerateName();
ConnectionString remote = ConnectionString.NewConnectionString(folder);
remote.MachineName = "dbserver";
remote.DatabaseName = "Orders";
remote.UserName = "sales";
remote.Password = "secret";
remote.GenerateName();
foreach (ConnectionString connection in new[] { local, remote })
{
	// The list was read before any save in this loop, so it reflects only what earlier runs
	// stored.
	if (list.Contains(connection.Name))
	{
		Console.WriteLine($"Already saved: {connection.Name}");
		continue;
	}
	connection.Save();
	Console.WriteLine($"Saved: {connection.Name} in {connection.FileName}");
}

// Save is never called on this copy; its broken rules are only printed, and the name clash with
// the saved connection is one of them.
ConnectionString duplicate = ConnectionString.NewConnectionString(folder);
duplicate.LoadConnectionString(local.FormatConnectionString());
duplicate.Name = local.Name;
Console.WriteLine($"Not saved, another \"{duplicate.Name}\":");
foreach (var brokenRule in duplicate.BrokenRulesCollection)
{
	Console.WriteLine($"  {brokenRule.Property}: {brokenRule.Description}");
}

// The list is read-only and was fetched before the saves, so it is fetched again to include them.
list = ConnectionStringList.GetList(companyName, productName);
foreach (ConnectionStringInfo info in list)
{
	Console.WriteLine($"{info.Name}: {info.FormatConnectionString()}");
}

CurrentConnectionString.CreateInstance(companyName, productName);
// The lookup is by name; local was saved above or on an earlier run, so a matching entry exists.
CurrentConnectionString.Instance.SaveCurrentConnectionString(list.GetConnectionStringInfo(local.Name));
// A second CreateInstance makes the instance read what was just stored, rather than keep the
// values in memory.
CurrentConnectionString.CreateInstance(companyName, productName);
CurrentConnectionString current = CurrentConnectionString.Instance;
Console.WriteLine($"Current connection read back: {current.Name} ({current.MachineInstanceDatabase}) from {current.FileName}");

SolvitixPoints points = SolvitixPoints.GetPoints(new[] { SolvitixPoint.GetSolvitixPoint(0, 0, 0), SolvitixPoint.GetSolvitixPoint(1.5, 2, 3.14159) });
foreach (SolvitixPoint point in points)
{
	Console.WriteLine($"Point: {point.Display}");
}
// Each Display property gives the text of one part of the coordinate system.
SolvitixCoordinates coordinates = SolvitixCoordinates.GetSolvitixCoordinates(1, 2, 3, 1, 0, 0, 0, 1, 0, 0, 0, 1);
Console.WriteLine($"Coordinates: origin {coordinates.OriginDisplay}, X axis {coordinates.XAxisDisplay}, Y axis {coordinates.YAxisDisplay}, Z axis {coordinates.ZAxisDisplay}");
