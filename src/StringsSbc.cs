namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Display names of the business objects.
	/// </summary>
	public static class StringsSbc
	{
		public const string ConnectionString = "Connection string";
		public const string ConnectionStrings = "Connection strings";
	}
}
