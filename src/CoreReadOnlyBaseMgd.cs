using System;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Base for read-only business objects that also exposes singular and plural display names
	/// through IFriendlyName.
	/// </summary>
	[Serializable]
	public abstract class CoreReadOnlyBaseMgd<T> : global::Csla.ReadOnlyBase<T>, IFriendlyName
		where T : CoreReadOnlyBaseMgd<T>
	{
		protected abstract string FriendlyNameSingular { get; }
		protected abstract string FriendlyNamePlural { get; }
		string IFriendlyName.FriendlyNameSingular { get { return FriendlyNameSingular; } }
		string IFriendlyName.FriendlyNamePlural { get { return FriendlyNamePlural; } }
	}
}
