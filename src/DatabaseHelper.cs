using Microsoft.Data.SqlClient;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// SQL Server connection text built from and read into the connection fields.
	/// </summary>
	public static class DatabaseHelper
	{
		/// <summary>
		/// No Initial Catalog when the database is empty; User ID and Password unless integrated
		/// security is on.
		/// </summary>
		public static string FormatConnectionString(string machineName, string instanceName, string databaseName, bool integratedSecurity, string userName, string password)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = FormatDataSource(machineName, instanceName);
			if (!string.IsNullOrEmpty(databaseName)) builder.InitialCatalog = databaseName;
			if (integratedSecurity)
			{
				builder.IntegratedSecurity = true;
			}
			else
			{
				builder.UserID = userName;
				builder.Password = password;
			}
			return builder.ConnectionString;
		}
		public static string FormatMachineInstanceDatabase(string machineName, string instanceName, string databaseName)
		{
			return FormatDataSource(machineName, instanceName) + " - " + databaseName;
		}
		private static string FormatDataSource(string machineName, string instanceName)
		{
			if (string.IsNullOrEmpty(instanceName)) return machineName;
			return machineName + "\\" + instanceName;
		}
		/// <summary>
		/// The Data Source is split at its first '\' into machine and instance; what the text
		/// lacks gives "" or false.
		/// </summary>
		public static void LoadConnectionString(string connectionString, ref string machineName, ref string instanceName, ref string databaseName, ref bool integratedSecurity, ref string userName, ref string password)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
			string[] dataSource = builder.DataSource.Split('\\', 2);
			machineName = dataSource[0];
			instanceName = dataSource.Length > 1 ? dataSource[1] : string.Empty;
			databaseName = builder.InitialCatalog;
			integratedSecurity = builder.IntegratedSecurity;
			userName = builder.UserID;
			password = builder.Password;
		}
	}
}
