namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Singular and plural display names of a kind of business object.
	/// </summary>
	public interface IFriendlyName
	{
		string FriendlyNameSingular { get; }
		string FriendlyNamePlural { get; }
	}
}
