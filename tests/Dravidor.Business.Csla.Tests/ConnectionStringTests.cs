/*
 * xUnit tests of saving, reading, listing and checking connections, and of remembering the current
 * one. xUnit makes a new instance of the class for each test, so each test gets its own empty
 * temporary folder from the field initializer, and Dispose deletes it. The constructor points
 * XDG_CONFIG_HOME at a temporary folder, which on Unix-like systems is where .NET places the
 * application data folder. That folder is not deleted, so tests that use it take a new Guid as the
 * product name to stay apart.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dravidor.Business.Csla;
using Xunit;

namespace Dravidor.Business.Csla.Tests
{
	public class ConnectionStringTests : IDisposable
	{
		/// <summary>
		/// The initializer runs once per test instance, so no test sees files from another test.
		/// </summary>
		private readonly string m_folder = Directory.CreateTempSubdirectory().FullName;

		public ConnectionStringTests()
		{
			// The application data folder, read by GetList(companyName, productName) and
			// CurrentConnectionString, lies in a temporary folder.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "Dravidor.Business.Csla.Tests"));
		}
		/// <summary>
		/// Only the per-test folder is deleted recursively; the redirected application data folder
		/// is left in place.
		/// </summary>
		public void Dispose()
		{
			Directory.Delete(m_folder, true);
		}

		/// <summary>
		/// Fills every field the rules require with integrated security off, so the result is
		/// valid; the password has spaces on both sides so tests can check that they survive.
		/// </summary>
		private static ConnectionString NewFilled(string folder)
		{
			ConnectionString connection = ConnectionString.NewConnectionString(folder);
			connection.MachineName = "srv";
			connection.InstanceName = "SQLEXPRESS";
			connection.DatabaseName = "Sales";
			connection.UserName = "sa";
			connection.Password = " pw ";
			connection.GenerateName();
			return connection;
		}
		/// <summary>
		/// Distinct, because one property may break more than one rule, and sorted so the
		/// assertions do not depend on the order the rules ran in.
		/// </summary>
		private static string[] Broken(ConnectionString connection)
		{
			return connection.BrokenRulesCollection.Select(r => r.Property).Distinct().OrderBy(p => p).ToArray();
		}

		[Fact]
		public void NewConnection_IsCheckedAndSavedTrimmed()
		{
			ConnectionString connection = ConnectionString.NewConnectionString(m_folder);
			// No setter has run yet, but the rules have already been checked: all required fields
			// are broken, while the instance name may stay empty.
			Assert.Equal(new[] { "DatabaseName", "MachineName", "Name", "Password", "UserName" }, Broken(connection));

			connection = NewFilled(m_folder);
			Assert.True(connection.IsValid);
			// The generated name joins machine, instance, database and user with spaces and leaves
			// out the password.
			Assert.Equal("srv SQLEXPRESS Sales sa", connection.Name);
			// The database name is given surrounding spaces so the file can show it was stored
			// trimmed.
			connection.DatabaseName = " Sales ";
			connection.Save();

			string fileName = Path.Combine(m_folder, connection.Id + ConnectionString.DOT_XML);
			Assert.Equal(fileName, connection.FileName);
			string xml = File.ReadAllText(fileName);
			Assert.Contains("<DatabaseName>Sales</DatabaseName>", xml);
			// The password keeps its spaces, and no one but the owner may read the file.
			Assert.Contains("<Password> pw </Password>", xml);
			// Unix file modes do not apply on Windows, so the check runs only elsewhere.
			if (!OperatingSystem.IsWindows()) Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(fileName));
			Assert.False(connection.IsNew);
		}

		[Fact]
		public void Rules_NameLengthAndIntegratedSecurity()
		{
			ConnectionString connection = NewFilled(m_folder);
			// 101 characters break the Name rule and 100 do not, so 100 is the highest length
			// allowed.
			connection.Name = new string('n', 101);
			Assert.Equal(new[] { "Name" }, Broken(connection));
			connection.Name = new string('n', 100);
			Assert.True(connection.IsValid);

			// An empty user name and a whitespace-only password both count as missing.
			connection.UserName = "";
			connection.Password = "  ";
			Assert.Equal(new[] { "Password", "UserName" }, Broken(connection));
			// Changing IntegratedSecurity checks the user name and password rules again: turning
			// it on clears both errors, and turning it off brings them back.
			connection.IntegratedSecurity = true;
			Assert.True(connection.IsValid);
			connection.IntegratedSecurity = false;
			Assert.Equal(new[] { "Password", "UserName" }, Broken(connection));
			Assert.Contains(connection.BrokenRulesCollection, r => r.Description == "User name is required");
		}

		[Fact]
		public void Rules_NameIsUniqueInFolder()
		{
			ConnectionString first = NewFilled(m_folder).Save();
			ConnectionString second = NewFilled(m_folder);
			// The upper-case copy still clashes, so the name comparison ignores case.
			second.Name = first.Name.ToUpperInvariant();
			Assert.Equal("Name must be unique", Assert.Single(second.BrokenRulesCollection).Description);
			second.Name = "Other";
			Assert.True(second.IsValid);

			// The saved connection does not clash with its own file.
			first.Name = first.Name.ToUpperInvariant();
			// The uniqueness check passes for the connection that owns the existing file.
			Assert.True(first.IsValid);
		}

		[Fact]
		public void Save_OfInvalidConnection_ThrowsAndWritesNothing()
		{
			ConnectionString connection = NewFilled(m_folder);
			connection.DatabaseName = "";
			// Validation fails before anything is written, so the folder stays empty.
			Assert.Throws<global::Csla.Rules.ValidationException>(() => connection.Save());
			Assert.Empty(Directory.GetFiles(m_folder));
		}

		[Fact]
		public async Task Open_EditAndSave_OverwritesTheSameFile()
		{
			ConnectionString saved = NewFilled(m_folder).Save();
			// Reading the file back must give every field, including the password with its spaces
			// and the archived flag.
			ConnectionString opened = ConnectionString.GetConnectionString(saved.FileName);
			Assert.Equal(
				(saved.Id, saved.Name, "srv", "SQLEXPRESS", "Sales", false, "sa", " pw ", false),
				(opened.Id, opened.Name, opened.MachineName, opened.InstanceName, opened.DatabaseName, opened.IntegratedSecurity, opened.UserName, opened.Password, opened.IsArchived));

			opened.DatabaseName = "Orders";
			// The file is made readable by others first, so the check below shows that a save sets
			// the owner-only mode again.
			if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(saved.FileName, File.GetUnixFileMode(saved.FileName) | UnixFileMode.OtherRead);
			opened.Save();
			// The file is named by the Id, so saving the opened copy overwrites the original
			// rather than adding a second file.
			Assert.Equal(saved.FileName, Assert.Single(Directory.GetFiles(m_folder)));
			if (!OperatingSystem.IsWindows()) Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(saved.FileName));
			ConnectionString reopened = await ConnectionString.GetConnectionStringAsync(saved.FileName);
			Assert.Equal("Orders", reopened.DatabaseName);
		}

		[Fact]
		public async Task Delete_RemovesTheFile()
		{
			// Deletion is tested four ways: by file name, by file name asynchronously, and by
			// Delete then Save on an opened object.
			ConnectionString.DeleteConnectionString(NewFilled(m_folder).Save().FileName);
			Assert.Empty(Directory.GetFiles(m_folder));

			await ConnectionString.DeleteConnectionStringAsync(NewFilled(m_folder).Save().FileName);
			Assert.Empty(Directory.GetFiles(m_folder));

			ConnectionString opened = ConnectionString.GetConnectionString(NewFilled(m_folder).Save().FileName);
			opened.Delete();
			opened.Save();
			Assert.Empty(Directory.GetFiles(m_folder));

			// Deleting a connection that was never saved must leave other connections' files
			// alone.
			ConnectionString kept = NewFilled(m_folder).Save();
			ConnectionString neverSaved = ConnectionString.NewConnectionString(m_folder);
			neverSaved.Delete();
			neverSaved.Save();
			Assert.True(File.Exists(kept.FileName));
		}

		[Fact]
		public void ConnectionText_LoadsAndFormats()
		{
			ConnectionString connection = ConnectionString.NewConnectionString(m_folder);
			// The Data Source is split into machine and instance at its backslash.
			connection.LoadConnectionString("Data Source=srv\\SQLEXPRESS;Initial Catalog=Sales;Integrated Security=True");
			Assert.Equal(("srv", "SQLEXPRESS", "Sales", true), (connection.MachineName, connection.InstanceName, connection.DatabaseName, connection.IntegratedSecurity));
			// The rules ran again: only the name is missing now.
			Assert.Equal(new[] { "Name" }, Broken(connection));
			Assert.Equal("srv\\SQLEXPRESS - Sales", connection.FormatMachineInstanceDatabase());

			connection.IntegratedSecurity = false;
			connection.UserName = "sa";
			connection.Password = "pw";
			// With integrated security off, the text carries User ID and Password; loading it into
			// a new object gives back the same fields.
			string text = connection.FormatConnectionString();
			Assert.Contains("User ID=sa", text);
			ConnectionString loaded = ConnectionString.NewConnectionString(m_folder);
			loaded.LoadConnectionString(text);
			Assert.Equal(
				(connection.MachineName, connection.InstanceName, connection.DatabaseName, false, "sa", "pw"),
				(loaded.MachineName, loaded.InstanceName, loaded.DatabaseName, loaded.IntegratedSecurity, loaded.UserName, loaded.Password));

			connection.GenerateName();
			connection.Save();
			// Only this connection is in the folder, so index 0 is its entry, and the list entry
			// rebuilds the same text.
			ConnectionStringInfo info = ConnectionStringList.GetList(m_folder)[0];
			Assert.Equal(text, info.FormatConnectionString());
			Assert.DoesNotContain("Initial Catalog", info.FormatConnectionStringWithNoDatabase());
		}

		[Fact]
		public async Task List_ReadsTheFolder()
		{
			ConnectionString first = NewFilled(m_folder).Save();
			ConnectionString second = NewFilled(m_folder);
			second.Name = "Second";
			second.DatabaseName = "Orders";
			second.Save();
			// A file that does not match is ignored, so the count stays 2.
			File.WriteAllText(Path.Combine(m_folder, "notes.txt"), "");

			ConnectionStringList list = await ConnectionStringList.GetListAsync(m_folder);
			Assert.Equal(2, list.Count);
			// The name lookup ignores case.
			Assert.Equal(second.FileName, list.GetConnectionStringInfo("SECOND").FileName);
			// If no entry has the name, the one whose formatted text equals the given text is
			// returned; with no match on either, the result is null.
			Assert.Equal(second.Id, list.GetConnectionStringInfoByNameOrConnectionString("none", second.FormatConnectionString()).Id);
			Assert.Null(list.GetConnectionStringInfoByNameOrConnectionString("none", "Data Source=x"));
			Assert.Equal(first.Id, list.GetConnectionStringInfoByNameOrConnectionString(first.Name, "").Id);
			// A known Id wins over the name; an unknown Id falls back to the name.
			Assert.Equal(first.Id, list.GetConnectionStringInfoByIdOrName(first.Id, "Second").Id);
			Assert.Equal(second.Id, list.GetConnectionStringInfoByIdOrName(Guid.NewGuid(), "Second").Id);
			Assert.True(list.Contains("second"));
			Assert.False(list.Contains("third"));
			Assert.Null(list.GetConnectionStringInfo("third"));
			// The list is read-only, so adding to it throws.
			Assert.Throws<NotSupportedException>(() => list.Add(new ConnectionStringInfo()));

			// A folder that does not exist gives an empty list rather than an exception.
			Assert.Empty(ConnectionStringList.GetList(Path.Combine(m_folder, "missing")));
		}

		[Fact]
		public void List_ByCompanyAndProduct_ReadsTheAppDataFolder()
		{
			string product = Guid.NewGuid().ToString();
			string folder = Path.Combine(PathHelper.ToAppDataFolder("Dravidor", product), ConnectionString.SUBFOLDER);
			// Confirms the redirected application data folder is in use before anything is written
			// there.
			Assert.StartsWith(Path.Combine(Path.GetTempPath(), "Dravidor.Business.Csla.Tests"), folder);
			Assert.Empty(ConnectionStringList.GetList("Dravidor", product));

			ConnectionString saved = NewFilled(folder).Save();
			Assert.Equal(saved.Id, ConnectionStringList.GetList("Dravidor", product).Single().Id);
		}

		[Fact]
		public void IsSameDatabase_TakesDotAsThisMachine()
		{
			ConnectionStringInfo local = new ConnectionStringInfo(Guid.NewGuid(), "", "a", ".", "SQLEXPRESS", "Sales", true, "", "", false);
			ConnectionStringInfo named = new ConnectionStringInfo(Guid.NewGuid(), "", "b", Environment.MachineName.ToLowerInvariant(), "SQLEXPRESS", "Sales", true, "", "", false);
			ConnectionStringInfo otherInstance = new ConnectionStringInfo(Guid.NewGuid(), "", "c", ".", "DEV", "Sales", true, "", "", false);
			ConnectionStringInfo otherDatabase = new ConnectionStringInfo(Guid.NewGuid(), "", "d", "", "SQLEXPRESS", "Orders", true, "", "", false);
			// "." and this machine's name in lower case count as the same machine, so the machine
			// comparison ignores case.
			Assert.True(local.IsSameDatabase(named));
			Assert.False(local.IsSameDatabase(otherInstance));
			Assert.False(local.IsSameDatabase(otherDatabase));
		}

		[Fact]
		public void CurrentConnection_IsRememberedById_ThenByName()
		{
			string product = Guid.NewGuid().ToString();
			CurrentConnectionString.CreateInstance("Dravidor", product);
			// A new product has no stored current connection yet.
			Assert.False(CurrentConnectionString.Instance.HasValue);

			string folder = Path.Combine(PathHelper.ToAppDataFolder("Dravidor", product), ConnectionString.SUBFOLDER);
			ConnectionString connection = ConnectionString.NewConnectionString(folder);
			connection.LoadConnectionString("Data Source=srv;Initial Catalog=Sales;Integrated Security=True");
			connection.GenerateName();
			connection.Save();
			CurrentConnectionString.Instance.SaveCurrentConnectionString(connection);

			// A new instance reads the stored choice back from its file.
			CurrentConnectionString.CreateInstance("Dravidor", product);
			CurrentConnectionString current = CurrentConnectionString.Instance;
			Assert.Equal((connection.Id, connection.FormatConnectionString(), "srv - Sales"), (current.Id, current.FormattedConnectionString, current.MachineInstanceDatabase));

			// After a rename, the current connection is still found by its Id and reports the new
			// name from the connection's file.
			connection.Name = "Renamed";
			connection.Save();
			CurrentConnectionString.CreateInstance("Dravidor", product);
			Assert.Equal("Renamed", CurrentConnectionString.Instance.Name);

			// An unknown Id: the saved name finds the connection.
			File.WriteAllLines(CurrentConnectionString.Instance.FileName, new[] { Guid.NewGuid().ToString(), "renamed" });
			CurrentConnectionString.CreateInstance("Dravidor", product);
			Assert.True(CurrentConnectionString.Instance.HasValue);
			Assert.Equal("Renamed", CurrentConnectionString.Instance.Name);
		}
	}
}
