/*
 * Tracks which saved connection is current, persisting only its Guid and name as two lines in a
 * text file in the app-data folder. The constructor computes Folder and FileName, then loads.
 * LoadValues resolves the stored Id and name against the list in the ConnectionStrings subfolder
 * to rebuild the formatted strings. Instance stays null until CreateInstance runs.
 */
using System;
using System.IO;

namespace Dravidor.Business.Csla
{
	public class CurrentConnectionString
	{
		public const string CURRENT_CONNECTION_STRING_TXT = "CurrentConnectionString.txt";

		public static CurrentConnectionString Instance { get; private set; }
		public static bool InstanceExists
		{
			get { return Instance != null; }
		}
		public string Folder { get; private set; }
		public string FileName { get; private set; }
		public Guid Id { get; private set; }
		public string Name { get; private set; }
		public string FormattedConnectionString { get; private set; }
		public string MachineInstanceDatabase { get; private set; }
		public bool HasValue { get { return !string.IsNullOrEmpty(FormattedConnectionString); } }
		public static void CreateInstance(string companyName, string productName)
		{
			Instance = new CurrentConnectionString(companyName, productName);
		}
		public void SetCurrentConnectionString(IConnectionString connectionString)
		{
			Id = connectionString.Id;
			Name = connectionString.Name;
			FormattedConnectionString = connectionString.FormatConnectionString();
			MachineInstanceDatabase = connectionString.FormatMachineInstanceDatabase();
		}
		public void SaveCurrentConnectionString(IConnectionString connectionString)
		{
			SetCurrentConnectionString(connectionString);
			// File.CreateText overwrites the file; the formatted strings are not saved and are
			// rebuilt from the list on the next load.
			using (StreamWriter writer = File.CreateText(FileName))
			{
				writer.WriteLine(Id);
				writer.WriteLine(Name);
			}
		}
		private void LoadCurrentConnectionString()
		{
			this.Id = Guid.Empty;
			this.Name = string.Empty;
			this.FormattedConnectionString = string.Empty;
			this.MachineInstanceDatabase = string.Empty;
			// A missing folder is created and reading is skipped, since no file can exist there
			// yet.
			if (!System.IO.Directory.Exists(Folder))
			{
				System.IO.Directory.CreateDirectory(Folder);
			}
			else if (System.IO.File.Exists(FileName))
			{
				string[] lines = System.IO.File.ReadAllLines(FileName);
				if (lines.Length == 0)
				{
				}
				else
				{
					// A first line that is not a Guid makes the Guid constructor throw a
					// FormatException.
					this.Id = new Guid(lines[0]);
					if (lines.Length > 1) this.Name = lines[1];
					LoadValues();
				}
			}
		}
		private void LoadValues()
		{
			this.FormattedConnectionString = string.Empty;
			this.MachineInstanceDatabase = string.Empty;
			string folder = System.IO.Path.Combine(Folder, ConnectionString.SUBFOLDER);
			ConnectionStringList connectionStringList = ConnectionStringList.GetList(folder);
			ConnectionStringInfo connectionStringInfo = connectionStringList.GetConnectionStringInfoByIdOrName(Id, Name);
			if ( connectionStringInfo != null )
			{
				// The name is refreshed from the list. When no entry is found, Id and Name keep
				// the file's values, but HasValue is false.
				Name = connectionStringInfo.Name;
				FormattedConnectionString = connectionStringInfo.FormatConnectionString();
				MachineInstanceDatabase = connectionStringInfo.FormatMachineInstanceDatabase();
			}
		}

		public CurrentConnectionString(string companyName, string productName)
		{
			Folder = PathHelper.ToAppDataFolder(companyName, productName);
			FileName = System.IO.Path.Combine(Folder, CURRENT_CONNECTION_STRING_TXT);
			LoadCurrentConnectionString();
		}
	}

}
