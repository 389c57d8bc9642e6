/*
 * Display names of business properties, kept as constants. Being const, their values are compiled
 * into every calling assembly, so changing one needs those callers rebuilt. They use plain words
 * with spaces, in the form that messages such as "X is required" put in front of their fixed
 * ending.
 */
namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Display names of the business properties.
	/// </summary>
	public static class StringsBiz
	{
		public const string Id = "Id";
		public const string Name = "Name";
		public const string MachineName = "Machine name";
		public const string InstanceName = "Instance name";
		public const string DatabaseName = "Database name";
		public const string IntegratedSecurity = "Integrated security";
		public const string UserName = "User name";
		public const string Password = "Password";
		public const string Folder = "Folder";
		public const string FileName = "File name";
		public const string Archived = "Archived";
		public const string Display = "Display";
		/// <summary>
		/// Singular and plural forms sit in pairs, in the way IFriendlyName asks for both names of
		/// a kind of object.
		/// </summary>
		public const string Point = "Point";
		public const string Points = "Points";
		public const string Vector = "Vector";
		public const string Vectors = "Vectors";
		public const string Origin = "Origin";
		public const string XAxis = "X axis";
		public const string YAxis = "Y axis";
		public const string ZAxis = "Z axis";
		public const string Coordinates = "Coordinates";
	}
}
