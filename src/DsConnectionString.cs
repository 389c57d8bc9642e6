/*
 * Defines the one-table layout of a stored connection file as a typed DataSet. The constructor
 * builds the table, and the table's constructor adds all columns with their types, so values read
 * from XML become Guid, bool or string. NewRowFromBuilder makes every row the table creates a
 * ConnectionStringRow, which is what lets the indexer and NewConnectionStringRow cast safely. The
 * row properties only cast column values to and from their declared types.
 */
using System;
using System.Data;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Typed DataSet of one stored connection: the file layout that ConnectionString writes and
	/// ConnectionStringList reads.
	/// </summary>
	[Serializable]
	public class DsConnectionString : DataSet
	{
		public DsConnectionString()
		{
			DataSetName = "DsConnectionString";
			// The property is get-only, so the table must be created and assigned here before
			// Tables.Add places it in the set.
			ConnectionString = new ConnectionStringDataTable();
			Tables.Add(ConnectionString);
		}
		public ConnectionStringDataTable ConnectionString { get; }

		/// <summary>
		/// The columns exist before ReadXml, so the values keep their types.
		/// </summary>
		public class ConnectionStringDataTable : DataTable
		{
			public ConnectionStringDataTable() : base("ConnectionString")
			{
				// Column order and names are the file layout; renaming a column changes which XML
				// elements are read and written.
				Columns.Add("Id", typeof(Guid));
				Columns.Add("Name", typeof(string));
				Columns.Add("MachineName", typeof(string));
				Columns.Add("InstanceName", typeof(string));
				Columns.Add("DatabaseName", typeof(string));
				Columns.Add("IntegratedSecurity", typeof(bool));
				Columns.Add("UserName", typeof(string));
				Columns.Add("Password", typeof(string));
				Columns.Add("IsArchived", typeof(bool));
			}
			public ConnectionStringRow this[int index]
			{
				get { return (ConnectionStringRow)Rows[index]; }
			}
			public ConnectionStringRow NewConnectionStringRow()
			{
				// NewRow builds the row through NewRowFromBuilder below, so this cast succeeds.
				return (ConnectionStringRow)NewRow();
			}
			public void AddConnectionStringRow(ConnectionStringRow row)
			{
				Rows.Add(row);
			}
			/// <summary>
			/// Without this override NewRow would return a plain DataRow and every cast to
			/// ConnectionStringRow in this class would throw.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ConnectionStringRow(builder);
			}
		}

		public class ConnectionStringRow : DataRow
		{
			/// <summary>
			/// Internal: rows come only from the table's NewRow, never from outside code.
			/// </summary>
			internal ConnectionStringRow(DataRowBuilder builder) : base(builder)
			{
			}
			public Guid Id
			{
				// A column holding DBNull, as when its element is absent from the file, makes this
				// cast throw InvalidCastException; every getter below behaves the same way.
				get { return (Guid)this["Id"]; }
				set { this["Id"] = value; }
			}
			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}
			public string MachineName
			{
				get { return (string)this["MachineName"]; }
				set { this["MachineName"] = value; }
			}
			public string InstanceName
			{
				get { return (string)this["InstanceName"]; }
				set { this["InstanceName"] = value; }
			}
			public string DatabaseName
			{
				get { return (string)this["DatabaseName"]; }
				set { this["DatabaseName"] = value; }
			}
			public bool IntegratedSecurity
			{
				get { return (bool)this["IntegratedSecurity"]; }
				set { this["IntegratedSecurity"] = value; }
			}
			public string UserName
			{
				get { return (string)this["UserName"]; }
				set { this["UserName"] = value; }
			}
			public string Password
			{
				get { return (string)this["Password"]; }
				set { this["Password"] = value; }
			}
			public bool IsArchived
			{
				get { return (bool)this["IsArchived"]; }
				set { this["IsArchived"] = value; }
			}
		}
	}
}
