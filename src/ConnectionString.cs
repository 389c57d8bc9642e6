/*
 * An editable CSLA root object that holds one database connection's settings (machine, instance,
 * database, integrated security, user name, password, archived flag) and saves them as a one-row
 * XML file named after its Guid inside Folder. The static factories go through the DataPortal:
 * Create assigns a new Guid and Folder, Fetch reads a file back, Insert and Update rewrite the
 * file through WriteXml, and Delete removes it. Business rules require a user name and password
 * only when integrated security is off. They also reject a name already used in the same folder,
 * found by loading ConnectionStringList for Folder. Folder must be known before saving, because
 * WriteXml builds FileName from Folder plus the Guid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading.Tasks;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// ConnectionString (editable root object).
	/// </summary>
	[Serializable]
	public class ConnectionString : CoreBusinessBase<ConnectionString>, IConnectionString
	{
		/// <summary>
		/// ConnectionStringList.Criteria and CurrentConnectionString.LoadValues both append this
		/// subfolder name to the app-data folder to find the saved files.
		/// </summary>
		public const string SUBFOLDER = "ConnectionStrings";
		public const string DOT_XML = ".xml";

		#region Business Properties
		/// <summary>
		/// Set only by DataPortal_Create (a new Guid) or DataPortal_Fetch (from the file); it names
		/// the file, so each created object writes its own file.
		/// </summary>
		private Guid m_id;

		[DataObjectField(true, true)]
		public Guid Id { get { return m_id; } }

		public static readonly PropertyInfo<System.Guid> IdProperty = RP<System.Guid>(p => p.Id, StringsBiz.Id);

		private string m_name = string.Empty;

		[Required]
		[StringLength(100)]
		public string Name
		{
			get { return GetProperty(NameProperty, m_name); }
			set { SetProperty(NameProperty, ref m_name, value); }
		}
		public static readonly PropertyInfo<string> NameProperty = RP<string>(p => p.Name, StringsBiz.Name);
		/// <summary>
		/// Joins machine, instance, database and user with single spaces, runs the result through
		/// PathHelper.ReplaceIllegalChar, then trims only the ends. For example "srv", "", "Sales",
		/// "sa" gives "srv  Sales sa" before replacement, keeping the inner double space. Assigning
		/// through Name raises the change and reruns the uniqueness rule.
		/// </summary>
		public void GenerateName()
		{
			string result = m_machineName + " " + m_instanceName + " " + m_databaseName + " "+m_userName;
			result = PathHelper.ReplaceIllegalChar(result, false);
			result = result.Trim();
			Name = result;
		}
		private string m_machineName = string.Empty;
		[Required]
		public string MachineName
		{
			get { return GetProperty(MachineNameProperty, m_machineName); }
			set { SetProperty(MachineNameProperty, ref m_machineName, value); }
		}
		public static readonly PropertyInfo<string> MachineNameProperty = RP<string>(p => p.MachineName, StringsBiz.MachineName);
		private string m_instanceName = string.Empty;
		public string InstanceName
		{
			get { return GetProperty(InstanceNameProperty, m_instanceName); }
			set { SetProperty(InstanceNameProperty, ref m_instanceName, value); }
		}
		public static readonly PropertyInfo<string> InstanceNameProperty = RP<string>(p => p.InstanceName, StringsBiz.InstanceName);
		private string m_databaseName = string.Empty;
		[Required]
		public string DatabaseName
		{
			get { return GetProperty(DatabaseNameProperty, m_databaseName); }
			set { SetProperty(DatabaseNameProperty, ref m_databaseName, value); }
		}
		public static readonly PropertyInfo<string> DatabaseNameProperty = RP<string>(p => p.DatabaseName, StringsBiz.DatabaseName);
		private bool m_integratedSecurity = false;
		public bool IntegratedSecurity
		{
			get { return GetProperty(IntegratedSecurityProperty, m_integratedSecurity); }
			set 
			{ 
				// Returning early on an unchanged value keeps the manual IsNotIntegratedSecurity
				// notification below from firing when nothing changed.
				if ( m_integratedSecurity == value ) return;
				SetProperty(IntegratedSecurityProperty, ref m_integratedSecurity, value);
				OnPropertyChanged(IsNotIntegratedSecurityProperty);
			}
		}
		public static readonly PropertyInfo<bool> IntegratedSecurityProperty = RP<bool>(p => p.IntegratedSecurity, StringsBiz.IntegratedSecurity);
		/// <summary>
		/// Computed from IntegratedSecurity with no field of its own, so its change is raised by
		/// hand in the IntegratedSecurity setter.
		/// </summary>
		public bool IsNotIntegratedSecurity
		{
			get { return ! IntegratedSecurity; }
		}
		public static readonly PropertyInfo<bool> IsNotIntegratedSecurityProperty = RP<bool>(p => p.IsNotIntegratedSecurity);
		private string m_userName = string.Empty;
		public string UserName
		{
			get { return GetProperty(UserNameProperty, m_userName); }
			set { SetProperty(UserNameProperty, ref m_userName, value); }
		}
		public static readonly PropertyInfo<string> UserNameProperty = RP<string>(p => p.UserName, StringsBiz.UserName);
		private string m_password = string.Empty;
		public string Password
		{
			get { return GetProperty(PasswordProperty, m_password); }
			set { SetProperty(PasswordProperty, ref m_password, value); }
		}
		public static readonly PropertyInfo<string> PasswordProperty = RP<string>(p => p.Password, StringsBiz.Password);
		/// <summary>
		/// Reads the backing fields directly and hands all six values to DatabaseHelper, so the
		/// result reflects the current unsaved edits.
		/// </summary>
		public string FormatConnectionString()
		{
			string result = DatabaseHelper.FormatConnectionString(m_machineName, m_instanceName, m_databaseName, m_integratedSecurity, m_userName, m_password);
			return result;
		}
		public string FormatMachineInstanceDatabase()
		{
			string result = DatabaseHelper.FormatMachineInstanceDatabase(m_machineName, m_instanceName, m_databaseName);
			return result;
		}
		/// <summary>
		/// DatabaseHelper fills the fields through ref parameters, bypassing SetProperty, so no
		/// property-changed events are raised; CheckRules then reruns every rule so the error state
		/// matches the new values.
		/// </summary>
		public void LoadConnectionString(string connectionString)
		{
			DatabaseHelper.LoadConnectionString(connectionString, ref m_machineName, ref m_instanceName, ref m_databaseName, ref m_integratedSecurity, ref m_userName, ref m_password);
			BusinessRules.CheckRules();
		}
		/// <summary>
		/// Set only by DataPortal_Create or DataPortal_Fetch; it is an input to the name-uniqueness
		/// rule and the base path for GenerateFileName.
		/// </summary>
		public string Folder
		{
			get;
			private set;
		}
		public static readonly PropertyInfo<string> FolderProperty = RP<string>(p => p.Folder, StringsBiz.Folder);
		public string FileName { get; private set; }
		/// <summary>
		/// Produces Folder + Guid + ".xml"; with Folder "C:\Data\ConnectionStrings" the file is
		/// "C:\Data\ConnectionStrings\&lt;guid&gt;.xml". An empty Folder yields a bare file name
		/// relative to the current directory, and a null Folder makes Path.Combine throw.
		/// </summary>
		private void GenerateFileName()
		{
			string fileName = m_id.ToString() + DOT_XML;
			string path = Path.Combine(Folder, fileName);
			FileName = path;
		}
		public static readonly PropertyInfo<string> FileNameProperty = RP<string>(p => p.FileName, StringsBiz.FileName);
		private bool m_isArchived = false;
		public bool IsArchived
		{
			get { return GetProperty(IsArchivedProperty, m_isArchived); }
			set { SetProperty(IsArchivedProperty, ref m_isArchived, value); }
		}
		public static readonly PropertyInfo<bool> IsArchivedProperty = RP<bool>(p => p.IsArchived, StringsBiz.Archived);
		#endregion

		/// <summary>
		/// Falls back to the base text when the name is empty or whitespace only.
		/// </summary>
		public override string ToString()
		{
			var result = m_name.Trim();
			if (result != string.Empty) return result;
			return base.ToString();
		}

		#region Business Rules
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// Changing IntegratedSecurity reruns the UserName and Password rules, so their
			// required errors appear or clear as the flag is toggled.
			BusinessRules.AddRule(new Dependency(IntegratedSecurityProperty, UserNameProperty, PasswordProperty));
			BusinessRules.AddRule(new IsNameUniqueRule(NameProperty, IdProperty, FolderProperty));
			BusinessRules.AddRule(new ValidateUserNameRule { PrimaryProperty = ConnectionString.UserNameProperty });
			BusinessRules.AddRule(new ValidatePasswordRule { PrimaryProperty = ConnectionString.PasswordProperty });
		}
		/// <summary>
		/// Reloads the whole folder list, reading every XML file, each time the rule runs. A
		/// case-insensitive name match is an error only when it belongs to another Id: saved "Prod"
		/// with id A blocks a new object B named "prod", but A can keep its own name.
		/// </summary>
		private class IsNameUniqueRule : BusinessRule
		{
			public IsNameUniqueRule(global::Csla.Core.IPropertyInfo primaryProperty, global::Csla.Core.IPropertyInfo idProperty, global::Csla.Core.IPropertyInfo folderProperty) : base(primaryProperty)
			{
				InputProperties.Add(primaryProperty);
				InputProperties.Add(idProperty);
				InputProperties.Add(folderProperty);
				// Runs synchronously, so the folder is read on the calling thread.
				IsAsync = false;
			}
			protected override void Execute(IRuleContext context)
			{
				string name = context.GetInputValue<string>(ConnectionString.NameProperty);
				System.Guid id = context.GetInputValue<System.Guid>(ConnectionString.IdProperty);
				string folder = context.GetInputValue<string>(ConnectionString.FolderProperty);
				ConnectionStringList connectionStringList = ConnectionStringList.GetList(folder);
				ConnectionStringInfo connectionStringInfo = connectionStringList.GetConnectionStringInfo(name);
				if ( connectionStringInfo != null )
				{
					if (connectionStringInfo.Id != id) context.AddErrorResultIsNotUnique(ConnectionString.NameProperty);
				}
				context.Complete();
			}
		}
		/// <summary>
		/// Casts the target and reads its fields directly. It is skipped under integrated security,
		/// and a name of only spaces counts as empty.
		/// </summary>
		private class ValidateUserNameRule : BusinessRule
		{
			protected override void Execute(IRuleContext context)
			{
				ConnectionString target = (ConnectionString)context.Target;
				if ( target.m_integratedSecurity ) return;
				string userName = target.m_userName.Trim();
				if (userName == string.Empty) context.AddErrorResultRequiredRule(ConnectionString.UserNameProperty);
			}
		}
		private class ValidatePasswordRule : BusinessRule
		{
			protected override void Execute(IRuleContext context)
			{
				ConnectionString target = (ConnectionString)context.Target;
				if ( target.m_integratedSecurity ) return;
				// Trimming here only decides emptiness: "  " fails the rule, while " x " passes
				// and WriteXml stores it with its spaces.
				string password = target.m_password.Trim();
				if (password == string.Empty) context.AddErrorResultRequiredRule(ConnectionString.PasswordProperty);
			}
		}
		/// <summary>
		/// The folder is passed through the DataPortal to DataPortal_Create.
		/// </summary>
		public static ConnectionString NewConnectionString(string folder)
		{
			ConnectionString result = global::Csla.DataPortal.Create<ConnectionString>(folder);
			return result;
		}
		/// <summary>
		/// Expects a full file path, from which DataPortal_Fetch derives Folder.
		/// </summary>
		public static ConnectionString GetConnectionString(string fileName)
		{
			ConnectionString result = global::Csla.DataPortal.Fetch<ConnectionString>(fileName);
			return result;
		}
		public static async Task<ConnectionString> GetConnectionStringAsync(string fileName)
		{
			ConnectionString result = await global::Csla.DataPortal.FetchAsync<ConnectionString>(fileName);
			return result;
		}
		public static void DeleteConnectionString(string fileName)
		{
			global::Csla.DataPortal.Delete<ConnectionString>(fileName);
		}
		public static async Task DeleteConnectionStringAsync(string fileName)
		{
			await global::Csla.DataPortal.DeleteAsync<ConnectionString>(fileName);
		}
		#endregion
		#region Constructors
		public ConnectionString()
		{ }

		#endregion
		#region Data Access
		/// <summary>
		/// Checking rules at once makes a fresh object show its required-field errors before any
		/// edit.
		/// </summary>
		private void DataPortal_Create(string folder)
		{
			m_id = Guid.NewGuid();
			Folder = folder;
			BusinessRules.CheckRules();
		}
		/// <summary>
		/// Reads only the first row of the file; a file with no rows makes the row indexer throw.
		/// Rules are not rerun after loading.
		/// </summary>
		private void DataPortal_Fetch(string fileName)
		{
			FileName = fileName;
			Folder = Path.GetDirectoryName(FileName);
			DsConnectionString ds = new DsConnectionString();
			ds.ReadXml(FileName, System.Data.XmlReadMode.InferSchema);
			DsConnectionString.ConnectionStringDataTable dataTable = ds.ConnectionString;
			DsConnectionString.ConnectionStringRow row = dataTable[0];
			m_id = row.Id;
			m_name = row.Name;
			m_machineName = row.MachineName;
			m_instanceName = row.InstanceName;
			m_databaseName = row.DatabaseName;
			m_integratedSecurity = row.IntegratedSecurity;
			m_userName = row.UserName;
			m_password = row.Password;
			m_isArchived = row.IsArchived;
		}
		/// <summary>
		/// Insert and Update both rewrite the whole file, since the file is keyed by the Guid and
		/// holds a single row.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			WriteXml();
		}
		protected override void DataPortal_Update()
		{
			WriteXml();
		}
		private void WriteXml()
		{
			// With an empty Folder no directory is created and the file lands relative to the
			// current directory.
			if (!string.IsNullOrEmpty(Folder))
			{
				if (!Directory.Exists(Folder)) Directory.CreateDirectory(Folder);
			}
			DsConnectionString ds = new DsConnectionString();
			DsConnectionString.ConnectionStringDataTable dataTable = ds.ConnectionString;
			DsConnectionString.ConnectionStringRow row = dataTable.NewConnectionStringRow();
			row.Id = m_id;
			// Trimming here changes the object's own fields as well as the saved row, so the
			// values in memory match the file. The password is kept as it is: its spaces count.
			row.Name = m_name = m_name.Trim();
			row.MachineName = m_machineName = m_machineName.Trim();
			row.InstanceName = m_instanceName = m_instanceName.Trim();
			row.DatabaseName = m_databaseName = m_databaseName.Trim();
			row.IntegratedSecurity = m_integratedSecurity;
			row.UserName = m_userName = m_userName.Trim();
			row.Password = m_password;
			row.IsArchived = m_isArchived;
			dataTable.AddConnectionStringRow(row);
			GenerateFileName();
			// The file holds the password, so on Unix it is made readable and writable by its owner
			// alone before the values are written.
			if (!OperatingSystem.IsWindows())
			{
				// UnixCreateMode only applies when the file is created, so SetUnixFileMode then
				// narrows the rights of a file that already existed.
				new FileStream(FileName, new FileStreamOptions { Mode = FileMode.OpenOrCreate, Access = FileAccess.Write, UnixCreateMode = UnixFileMode.UserRead | UnixFileMode.UserWrite }).Dispose();
				File.SetUnixFileMode(FileName, UnixFileMode.UserRead | UnixFileMode.UserWrite);
			}
			// Overwrites the file with the single row built above.
			ds.WriteXml(FileName);
		}
		/// <summary>
		/// FileName is set only by Fetch or a save, so a new object that was never saved has no
		/// file name and nothing is deleted.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(FileName);
		}
		private void DataPortal_Delete(string fileName)
		{
			// Null or empty file names are ignored rather than passed to File.Delete.
			if (string.IsNullOrEmpty(fileName)) return;
			File.Delete(fileName);
		}
		#endregion
		protected override string FriendlyNameSingular { get { return StringsSbc.ConnectionString; } }
		protected override string FriendlyNamePlural { get { return StringsSbc.ConnectionStrings; } }
	}

}
