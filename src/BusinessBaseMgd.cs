using System;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Base for editable business objects that also exposes singular and plural display names
	/// through IFriendlyName.
	/// </summary>
	[Serializable]
	public abstract class BusinessBaseMgd<T> : global::Csla.BusinessBase<T>, IFriendlyName
		where T : BusinessBaseMgd<T>
	{
		protected abstract string FriendlyNameSingular { get; }
		protected abstract string FriendlyNamePlural { get; }
		string IFriendlyName.FriendlyNameSingular { get { return FriendlyNameSingular; } }
		string IFriendlyName.FriendlyNamePlural { get { return FriendlyNamePlural; } }
	}
}
