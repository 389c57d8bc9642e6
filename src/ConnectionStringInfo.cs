/*
 * A read-only snapshot of one saved connection file, built by
 * ConnectionStringList.DataPortal_Fetch through the full constructor. Its fields are plain
 * auto-properties; only Id lives in the base class's property store. It formats the same strings
 * as ConnectionString through DatabaseHelper and implements IConnectionString as well, so
 * CurrentConnectionString accepts either type.
 */
using System;
using Csla;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// ConnectionStringInfo (read only object).
	/// </summary>
	[Serializable]
	public class ConnectionStringInfo : ReadOnlyBaseHasIdMgd<ConnectionStringInfo>, IConnectionString
	{
		#region Business Properties
		public string FileName { get; private set; }
		public string Name { get; private set; }
		public string MachineName { get; private set; }
		public string InstanceName { get; private set; }
		public string DatabaseName { get; private set; }
		public bool IntegratedSecurity { get; private set; }
		public string UserName { get; private set; }
		/// <summary>
		/// Unlike the other fields, Password has no registered PropertyInfo.
		/// </summary>
		public string Password { get; private set; }
		public bool IsArchived { get; private set; }

		#endregion

		#region Property Value Properties
		public static readonly PropertyInfo<string> NameProperty = RP<string>(p => p.Name, StringsBiz.Name);
		public static readonly PropertyInfo<string> MachineNameProperty = RP<string>(p => p.MachineName, StringsBiz.MachineName);
		public static readonly PropertyInfo<string> InstanceNameProperty = RP<string>(p => p.InstanceName, StringsBiz.InstanceName);
		public static readonly PropertyInfo<string> DatabaseNameProperty = RP<string>(p => p.DatabaseName, StringsBiz.DatabaseName);
		public static readonly PropertyInfo<bool> IntegratedSecurityProperty = RP<bool>(p => p.IntegratedSecurity, StringsBiz.IntegratedSecurity);
		public static readonly PropertyInfo<string> UserNameProperty = RP<string>(p => p.UserName, StringsBiz.UserName);
		public static readonly PropertyInfo<bool> IsArchivedProperty = RP<bool>(p => p.IsArchived, StringsBiz.Archived);

		#endregion

		#region Formats
		public string FormatConnectionString()
		{
			string result = DatabaseHelper.FormatConnectionString(MachineName, InstanceName, DatabaseName, IntegratedSecurity, UserName, Password);
			return result;
		}
		/// <summary>
		/// Identical to FormatConnectionString except that the database name passed to
		/// DatabaseHelper is empty.
		/// </summary>
		public string FormatConnectionStringWithNoDatabase()
		{
			string result = DatabaseHelper.FormatConnectionString(MachineName, InstanceName, string.Empty, IntegratedSecurity, UserName, Password);
			return result;
		}
		public string FormatMachineInstanceDatabase()
		{
			string result = DatabaseHelper.FormatMachineInstanceDatabase(MachineName, InstanceName, DatabaseName);
			return result;
		}

		#endregion

		public override string ToString()
		{
			return Name;
		}
		/// <summary>
		/// The machine is compared after resolving "." or an empty name to the local machine name,
		/// case-insensitively under the current culture. Instance and database are compared
		/// ordinally and case-sensitively, so "." against "MYPC" on machine MYPC matches, while
		/// "Sales" against "sales" does not. A null InstanceName or DatabaseName on this instance
		/// throws.
		/// </summary>
		public bool IsSameDatabase(ConnectionStringInfo other)
		{
			string thisMachineName = GetMachineName();
			string otherMachineName = other.GetMachineName();
			if (!thisMachineName.Equals(otherMachineName, StringComparison.CurrentCultureIgnoreCase)) return false;
			if (!this.InstanceName.Equals(other.InstanceName)) return false;
			if (!this.DatabaseName.Equals(other.DatabaseName)) return false;
			return true;
		}
		public string GetMachineName()
		{
			// An empty name or "." both mean the local machine, so either is replaced by
			// Environment.MachineName.
			if (string.IsNullOrEmpty(MachineName) || MachineName == ".") return Environment.MachineName;
			return MachineName;
		}

		#region Constructors
		public ConnectionStringInfo(Guid id, string fileName, string name, string machineName, string instanceName, string databaseName, bool integratedSecurity, string userName, string password, bool isArchived)
		{
			// Id goes through the base's protected setter, which stores it with LoadProperty.
			Id = id;
			FileName = fileName;
			Name = name;
			MachineName = machineName;
			InstanceName = instanceName;
			DatabaseName = databaseName;
			IntegratedSecurity = integratedSecurity;
			UserName = userName;
			Password = password;
			IsArchived = isArchived;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionStringInfo"/> class.
		/// </summary>
		public ConnectionStringInfo()
		{
		}
		#endregion
		protected override string FriendlyNameSingular { get { return StringsSbc.ConnectionString; } }
		protected override string FriendlyNamePlural { get { return StringsSbc.ConnectionStrings; } }
	}
}
