/*
 * A read-only CSLA list of ConnectionStringInfo items, one for each top-level *.xml file in a
 * folder that contains at least one row. Criteria either takes the folder as given or builds it
 * from the app-data folder plus ConnectionString.SUBFOLDER. The lookups scan the list linearly: by
 * name, by name then formatted connection string, or by Id then name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using System.Data;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// ConnectionStringList (read only list).
	/// </summary>
	[Serializable]
	public class ConnectionStringList : ReadOnlyListBaseHasId<ConnectionStringList, ConnectionStringInfo>
	{
		public string Folder { get; private set; }
		/// <summary>
		/// Compares case-insensitively under the current culture and returns the first match, or
		/// null when nothing matches.
		/// </summary>
		public ConnectionStringInfo GetConnectionStringInfo(string name)
		{
			foreach (var item in this)
			{
				if (item.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)) return item;
			}
			return null;
		}
		/// <summary>
		/// The name wins; only when no name matches does it look for a formatted connection string
		/// exactly equal, case-sensitive, to the one given.
		/// </summary>
		public ConnectionStringInfo GetConnectionStringInfoByNameOrConnectionString(string name, string connectionString)
		{
			ConnectionStringInfo result = GetConnectionStringInfo(name);
			if (result != null) return result;
			foreach (var item in this)
			{
				string formattedConnectionString = item.FormatConnectionString();
				if (formattedConnectionString == connectionString) return item;
			}
			return null;
		}
		/// <summary>
		/// Tries the Id lookup first and falls back to the name only when that lookup returns null.
		/// </summary>
		public ConnectionStringInfo GetConnectionStringInfoByIdOrName(Guid id, string name)
		{
			ConnectionStringInfo result = GetItem(id);
			if (result != null) return result;
			result = GetConnectionStringInfo(name);
			return result;
		}
		public bool Contains(string name)
		{
			return GetConnectionStringInfo(name) != null;
		}
		#region Data Access
		[Serializable]
		private class Criteria : CriteriaBase<Criteria>
		{
			public string Folder { get; private set; }
			public Criteria(string companyName, string productName)
			{
				// Builds the same folder CurrentConnectionString uses, then appends SUBFOLDER.
				string folder = PathHelper.ToAppDataFolder(companyName, productName);
				Folder = Path.Combine(folder, ConnectionString.SUBFOLDER);
			}
			public Criteria(string folder)
			{
				Folder = folder;
			}
		}
		public static ConnectionStringList GetList(string companyName, string productName)
		{
			ConnectionStringList result = global::Csla.DataPortal.Fetch<ConnectionStringList>(new Criteria(companyName, productName));
			return result;
		}
		public static async Task<ConnectionStringList> GetListAsync(string companyName, string productName)
		{
			ConnectionStringList result = await global::Csla.DataPortal.FetchAsync<ConnectionStringList>(new Criteria(companyName, productName));
			return result;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="ConnectionStringList"/> collection, based on given criteria.
		/// </summary>
		/// <param name="folder">The folder criteria.</param>
		/// <returns>A reference to the fetched <see cref="ConnectionStringList"/> collection.</returns>
		public static ConnectionStringList GetList(string folder)
		{
			ConnectionStringList result = global::Csla.DataPortal.Fetch<ConnectionStringList>(new Criteria(folder));
			return result;
		}
		public static async Task<ConnectionStringList> GetListAsync(string folder)
		{
			return await global::Csla.DataPortal.FetchAsync<ConnectionStringList>(new Criteria(folder));
		}/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionStringList"/> class.
		/// </summary>
		/// <remarks> Do not use to create a Csla object. Use factory methods instead.</remarks>
		public ConnectionStringList() { }

		/// <summary>Loads a <see cref="ConnectionStringList"/> collection from the files in the folder, based on given criteria.</summary>
		/// <param name="criteria">The folder criteria.</param>
		private void DataPortal_Fetch(Criteria criteria)
		{
			// Events are suppressed and the read-only flag is lifted so Add works during loading;
			// both are restored at the end. A missing folder leaves the list empty.
			base.RaiseListChangedEvents = false;
			IsReadOnly = false;
			Folder = criteria.Folder;
			if (System.IO.Directory.Exists(Folder))
			{
				// Subfolders are not searched. Each file's full path becomes the item's FileName,
				// which ConnectionString.GetConnectionString accepts.
				List<string> files = PathHelper.GetFilesExcludingHiddenDirectories(Folder, "*.xml", System.IO.SearchOption.TopDirectoryOnly);
				foreach (string file in files)
				{
					DsConnectionString ds = new DsConnectionString();
					ds.ReadXml(file, System.Data.XmlReadMode.InferSchema);
					DsConnectionString.ConnectionStringDataTable dataTable = ds.ConnectionString;
					// Files without a row are skipped instead of failing the whole load.
					if ( dataTable.Rows.Count > 0 )
					{
						DsConnectionString.ConnectionStringRow row = dataTable[0];
						ConnectionStringInfo connectionStringInfo = new ConnectionStringInfo(
							row.Id,
							file,
							row.Name,
							row.MachineName,
							row.InstanceName,
							row.DatabaseName,
							row.IntegratedSecurity,
							row.UserName,
							row.Password,
							row.IsArchived
							);
						this.Add(connectionStringInfo);
					}

				}
			}
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
		#endregion
	}
}
